/*
 * Holds the state of one run that the game scene shares: coins, distances, jump and dodge counts,
 * spawn sequences, the unit and multiplayer info. It is Observable, so code that changes a value,
 * such as the double-coins panel, calls SetChanged afterwards.
 */
using System.Collections.Generic;
using RBR.Domain;
using RBR.UI.Game.Unit;
using SyroLio.Core;
using UnityEngine;

namespace RBR.UI.Game
{
    public sealed class GameModel : Observable
    {
        public int Coins;
        public int DistanceTravelled;
        public int DistanceTravelledOpponent;
        public int DistanceRun;
        public int DistanceFly;
        public int Jumps;
        public int Dodges; 
        public List<int> PlaneSequence = new List<int>();
        public List<int> RocketSequence = new List<int>();
        public List<int> PowerUpSequence = new List<int>();
        public List<int> TemplateSequence = new List<int>();

        public UnitModel Unit;
        /// <summary>
        /// This is null in single-player. The game-over pop-up uses that to choose between the
        /// continue-run flow and the multiplayer flow.
        /// </summary>
        public GameInfo MultiplayerGame;

        public bool IsResurrected;
        public bool IsCoinsDoubled;

        public int LevelLength;
        public int Threshold;
        public int CurrentSpawnedSetIndex = -1;
    }
}
