using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using SyroLio.UI;
using RBR.UI.Game.Components;
using RBR.UI.Game.GameOver;
using RBR.UI.Game.GameOver.UnitAnimation;
using RBR.UI.Game.Missions;
using RBR.UI.Game.Obstacles;
using RBR.UI.Game.Obstacles.Plane;
using RBR.UI.Game.Pause;
using RBR.UI.Game.Platforms;
using RBR.UI.Game.PowerUps;
using RBR.UI.Game.Unit;
using UnityEngine;
using UnityEngine.UI;

namespace RBR.UI.Game
{
    /// <summary>
    /// The game scene's parts. With no scene file, Setup builds at start what the scene would hold:
    /// the item pools, the rockets and the scenery.
    /// </summary>
    public sealed class GameSceneView : UIViewWithModel<GameModel>
    {
        /// <summary>
        /// Enough for the largest rocket template.
        /// </summary>
        private const int RocketsCount = 3;

        public UnitFactory UnitFactory;
        public PowerUpFactory PowerUpFactory;
        public LevelGenerator LevelGenerator;
        public MissionsController MissionsController;
        public PlaneSetController Planes;
        public Light GameLight;

        public Text Coins;
        public Text Distance;
        public Text CountDownText;
        public GameObject WaitingForOpponentTextGO;
        public GameplayMessagePopUp GameplayMessagePopUp;
        public PowerUpProgressBehaviour PowerUpProgress;
        public PowerUpQueueBehaviour PowerUpsQueue;
        public OpponentPointerBehaviour OpponentPointer;
        public GameOverPopUpController GameOverPopUp;
        public PausePopUpController PausePopUp;

        public readonly List<PowerUpBehaviour> PowerUps = new List<PowerUpBehaviour>();
        public readonly List<RocketController> Rockets = new List<RocketController>();
        public readonly List<ParallaxLayer> ParallaxLayers = new List<ParallaxLayer>();
        public readonly List<TileReplicatorBehaviour> TileReplicators = new List<TileReplicatorBehaviour>();

        public GameObject[] FrontDecorationSet;
        public GameObject[] GroundDecorationSet;
        public GameObject[] HillsBackDecorationSet;
        public GameObject[] HillsFrontDecorationSet;

        public Pool<MonoBehaviour> CoinsPool;
        public Pool<MonoBehaviour> LegoDoublePool;
        public Pool<MonoBehaviour> PlatformsShortPool;
        public Pool<MonoBehaviour> PlatformsMiddlePool;
        public Pool<MonoBehaviour> PlatformsLongPool;

        /// <summary>
        /// Made by the scene controller at start, not a scene reference.
        /// </summary>
        public UnitController Unit { get; set; }

        public UnitController Opponent { get; set; }

        /// <summary>
        /// Called once the runner exists, since the rockets track it.
        /// </summary>
        public void Setup(GameModel model)
        {
            Model = model;
            PowerUpProgress.Model = model;
            OpponentPointer.Model = model;
            MissionsController.Setup(model);

            WaitingForOpponentTextGO.AddComponent<Text>().text = "Waiting for opponent...";
            WaitingForOpponentTextGO.SetActive(false);
            CountDownText.gameObject.SetActive(false);

            BuildPools();
            BuildRockets();
            PreparePlanes();
            BuildScenery();
            BuildOutfitPreviews();
        }

        /// <summary>
        /// A coin flies from where it was picked up to the coin counter.
        /// </summary>
        public void CollectCoin(Vector2 position)
        {
            SoundManager.Instance.PlayEffect(SoundEffect.CoinPickUp);

            var coin = (CoinBehaviour)CoinsPool.Get(position);
            coin.FlyEnded += OnCoinFlyEnded;
            coin.FlyTo(Coins.transform.position);
        }

        protected override void OnModelChanged()
        {
            base.OnModelChanged();

            Coins.text = Model.Coins.ToString();
            Distance.text = Model.DistanceTravelled + " m";
        }

        private void OnCoinFlyEnded(MonoBehaviour coin)
        {
            ((CoinBehaviour)coin).FlyEnded -= OnCoinFlyEnded;
            CoinsPool.Return(coin);
        }

        private void BuildPools()
        {
            var coin = CreateItem("Coin", Vector3.one);
            coin.tag = CoinBehaviour.TAG;
            coin.AddComponent<CircleCollider2D>().isTrigger = true;
            CoinsPool = new Pool<MonoBehaviour>(coin.AddComponent<CoinBehaviour>(), transform, 20);

            var lego = CreateItem("LegoDouble", new Vector3(2f, 4f, 1f));
            lego.tag = ObstacleBehaviour.TAG;
            lego.AddComponent<BoxCollider2D>().isTrigger = true;
            LegoDoublePool = new Pool<MonoBehaviour>(lego.AddComponent<LegoController>(), transform, 3);

            PlatformsShortPool = new Pool<MonoBehaviour>(CreatePlatform(PlatformType.Short, 6f), transform, 3);
            PlatformsMiddlePool = new Pool<MonoBehaviour>(CreatePlatform(PlatformType.Middle, 12f), transform, 3);
            PlatformsLongPool = new Pool<MonoBehaviour>(CreatePlatform(PlatformType.Long, 18f), transform, 3);
        }

        private PlatformController CreatePlatform(PlatformType type, float width)
        {
            var platform = CreateItem("Platform" + type, new Vector3(width, 1f, 1f));
            platform.tag = PlatformController.TAG;
            platform.AddComponent<BoxCollider2D>();
            platform.AddComponent<PlatformView>();
            var controller = platform.AddComponent<PlatformController>();
            controller.Type = type;
            return controller;
        }

        /// <summary>
        /// A new rocket's view gets a stand-in runner, which is dropped for the real one.
        /// </summary>
        private void BuildRockets()
        {
            for (var i = 0; i < RocketsCount; i++)
            {
                var rocketObject = CreateItem("Rocket", new Vector3(3f, 1f, 1f));
                rocketObject.tag = ObstacleBehaviour.TAG;
                rocketObject.AddComponent<CapsuleCollider2D>().isTrigger = true;
                var rocket = rocketObject.AddComponent<RocketController>();

                Destroy(rocket.View.Unit.gameObject);
                rocket.View.Unit = Unit;
                rocket.View.WarningSign.AddComponent<SpriteRenderer>();
                rocket.View.WarningSign.AddComponent<BlinkSpriteAlphaBehaviour>();
                rocket.View.WarningSign.SetActive(false);
                Rockets.Add(rocket);
            }
        }

        /// <summary>
        /// The plane set copies its two planes when it starts, so they are made ready and hidden
        /// here: a free plane is one that is not active.
        /// </summary>
        private void PreparePlanes()
        {
            foreach (var plane in Planes.GetComponentsInChildren<PlaneController>(true))
            {
                var laserPart = new GameObject("LaserPart");
                laserPart.transform.SetParent(plane.View.transform);
                plane.View.LaserPrepareParts = new[] { laserPart };
                plane.View.Laser.gameObject.SetActive(false);
                plane.View.EngineFlame.gameObject.SetActive(false);
                plane.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Two parallax layers, a strip of ground tiles and two pieces per decoration set.
        /// </summary>
        private void BuildScenery()
        {
            ParallaxLayers.Add(CreateParallaxLayer("HillsLayer", 2f));
            ParallaxLayers.Add(CreateParallaxLayer("CloudsLayer", 5f));

            // The replicator's first tile is its only child, a bare object until given its sprite.
            var tiles = new GameObject("GroundTiles").AddComponent<TileReplicatorBehaviour>();
            tiles.transform.SetParent(transform);
            var firstTile = tiles.transform.GetChild(0).gameObject;
            firstTile.tag = "Ground";
            firstTile.transform.localScale = new Vector3(10f, 1f, 1f);
            firstTile.AddComponent<SpriteRenderer>();
            firstTile.AddComponent<BoxCollider2D>();
            TileReplicators.Add(tiles);

            FrontDecorationSet = CreateDecorations("FrontDecoration");
            GroundDecorationSet = CreateDecorations("GroundDecoration");
            HillsBackDecorationSet = CreateDecorations("HillsBackDecoration");
            HillsFrontDecorationSet = CreateDecorations("HillsFrontDecoration");
        }

        /// <summary>
        /// The game-over page shows the runner's outfit: one preview per body asset, in BodyAsset order.
        /// </summary>
        private void BuildOutfitPreviews()
        {
            var view = GameOverPopUp.GetComponentInChildren<GameOverPopUpUnitAnimationView>(true);
            view.SkeletonPreviews = new[] { "Boy", "Girl", "MelviRel", "Snoopy" }.Select(name =>
            {
                var preview = new GameObject(name);
                preview.transform.SetParent(view.transform);
                preview.AddComponent<SkeletonAnimation>();
                return preview;
            }).ToArray();
            view.BoySkeletonAnimation = view.SkeletonPreviews[0].GetComponent<SkeletonAnimation>();
        }

        private GameObject[] CreateDecorations(string name)
        {
            return new[] { CreateItem(name, Vector3.one), CreateItem(name, Vector3.one) };
        }

        private ParallaxLayer CreateParallaxLayer(string name, float speed)
        {
            var layer = new GameObject(name).AddComponent<ParallaxLayer>();
            layer.transform.SetParent(transform);
            layer.Speed = speed;
            return layer;
        }

        /// <summary>
        /// An inactive sprite object under the view: a pool's prefab or a piece of scenery.
        /// </summary>
        private GameObject CreateItem(string name, Vector3 scale)
        {
            var item = new GameObject(name);
            item.SetActive(false);
            item.transform.SetParent(transform);
            item.transform.localScale = scale;
            item.AddComponent<SpriteRenderer>();
            return item;
        }
    }
}
