/*
 * Serializable network payload describing a game start: a delay and four integer lists. The
 * constructor stores the given lists by reference, so later changes to those lists show in the
 * message.
 */
using System;
using System.Collections.Generic;
using RBR.Domain;
using UnityEngine;

namespace RBR.Net.Messages
{
    [Serializable]
    public sealed class StartGameMessage
    {
        public int Delay;
        public List<int> Templates;
        public List<int> Rockets;
        public List<int> Planes;
        public List<int> PowerUps;
        
        public StartGameMessage(int delay, List<int> templates, List<int> rockets, List<int> planes, List<int> powerUps)
        {
            Delay = delay;
            Templates = templates;
            Rockets = rockets;
            Planes = planes;
            PowerUps = powerUps;
        }

        public StartGameMessage()
        {
        }
    }
}
