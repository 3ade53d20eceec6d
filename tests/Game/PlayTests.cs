using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;
using static Tests.Game.StoryTests;

namespace Tests.Game
{
    /// <summary>Job 20: the stage data the game ships, rebuilt into the stage's colliders, and the rules play rests on.</summary>
    public class PlayTests : EngineTest
    {
        public override void Dispose()
        {
            GameDirector._gameScore = 0; GameDirector._playerStock = 2; GameDirector._stageID = 0; GameDirector._DifficultyLevel = GameDirector.DIFF_ST.NORMAL;
            base.Dispose();
        }

        static Tile[] Tiles(string name, int n) { var a = new Tile[n]; for (int i = 0; i < n; i++) { a[i] = ScriptableObject.CreateInstance<Tile>(); a[i].name = name + i; } return a; }

        /// <summary>The stage's tile table (8 stage objects, 15 hard blocks, a soft block from ID 24, an enemy), its tilemaps and the rebuilder on the director.</summary>
        static Tilemap Stage(string file)
        {
            Loader();
            Obj("TileManager", g =>
            {
                var m = g.AddComponent<TileManager>();
                m._StageObj = Tiles("obj", 8); m._HardBlock = Tiles("hard", 15); m._SoftBlock = Tiles("soft", 1); m._Enemys = Tiles("enemy", 1);
                m._MapObj = new TileBase[0]; m._EventObj = new TileBase[0];
                m._HardBlock2 = m._HardBlock3 = m._HardBlock4 = m._HardBlock5 = m._HardBlock; m._SoftBlock2 = m._SoftBlock3 = m._SoftBlock4 = m._SoftBlock5 = m._SoftBlock;
            });
            var player = Obj("Player");
            Obj("StageObjManager", g =>
            {
                var s = g.AddComponent<StageObjManager>(); s._player = player;
                s._enemys = new[] { Prefab("Enemy", typeof(BoxCollider2D), typeof(Controller2DEN), typeof(SpriteRenderer), typeof(Animator), typeof(EnemyActionE01)) };
            });
            Tilemap hard = null;
            Obj("Grid", g => g.AddComponent<Grid>());
            Obj("Director", g =>
            {
                var d = g.AddComponent<GameDirector>(); d._thisSceneID = 2; d.enabled = false; d._enemys = new List<GameObject>();
                var r = g.AddComponent<TileRebuilder>(); r._loadFileName = file;
                r._hardTarget = hard = Obj("Hard", h => h.AddComponent<TilemapCollider2D>(), typeof(Tilemap)).GetComponent<Tilemap>();
                r._softTarget = Obj("Soft", null, typeof(Tilemap)).GetComponent<Tilemap>();
            });
            Frames(1);
            return hard;
        }

        [Fact]
        public void ShippedStageDataRebuildsIntoTheStage()
        {
            var hard = Stage("tutorial00");
            Assert.Equal(24 + 6 * 2, CountTiles(hard));
            Assert.Equal(new Vector3(-7, -3, 0), GameObject.Find("Player").transform.position);
            var director = GameObject.Find("Director").GetComponent<GameDirector>();
            var enemy = Assert.Single(director._enemys);
            Assert.Equal(new Vector3(3, -3, 0), enemy.transform.position);
        }

        static int CountTiles(Tilemap map) { var b = map.cellBounds; int n = 0; for (int y = b.yMin; y < b.yMax; y++) for (int x = b.xMin; x < b.xMax; x++) if (map.HasTile(new Vector3Int(x, y, 0))) n++; return n; }

        [Fact]
        public void MovesAreClampedByTheStageColliders()
        {
            Stage("tutorial00");
            var c = Obj("Body", g => { g.transform.position = new Vector3(-7, -1, 0); g.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 1.6f); g.layer = 8; g.AddComponent<Controller2D>().collisionMask = 1; }).GetComponent<Controller2D>();
            Frames(1);
            c.Move(new Vector3(0, -5, 0));
            Assert.True(c.collisions.below);
            Assert.Equal(-3f + 0.8f, c.transform.position.y, 3);
            c.Move(new Vector3(-10, -0.1f, 0));
            Assert.True(c.collisions.left);
            Assert.Equal(-11f + 0.4f, c.transform.position.x, 3);
        }

        [Fact]
        public void ScoreGivesOneExtraLifeAThresholdAndReachedStagesAreFlaggedPerDifficulty()
        {
            GameDirector._gameScore = 9000; GameDirector._playerStock = 2;
            GameDirector.AddInGameScore(500);
            Assert.Equal(2, GameDirector._playerStock);
            GameDirector.AddInGameScore(25000);     // past 10000 and 30000: one life only
            Assert.Equal((34500, 3), (GameDirector._gameScore, GameDirector._playerStock));

            Stage("tutorial00");
            var d = GameObject.Find("Director").GetComponent<GameDirector>();
            System.Array.Clear(GameDirector._ReachStageListE); System.Array.Clear(GameDirector._ReachStageListN);
            GameDirector._DifficultyLevel = GameDirector.DIFF_ST.EASY; GameDirector._stageID = 19;
            Assert.True(d.isNewStage());
            typeof(GameDirector).GetMethod("SetReachStageFlag", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(d, new object[] { 19 });
            Assert.False(d.isNewStage());
            Assert.Equal(8, GameDirector._ReachStageListE[2]);
            Assert.True(d.isEnableReachStage(19, GameDirector.DIFF_ST.EASY));
            Assert.False(d.isEnableReachStage(19, GameDirector.DIFF_ST.NORMAL));
        }
    }
}
