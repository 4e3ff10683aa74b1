/*
 * Starts a game through Play.Start and checks the scene it builds for ground 1: a field of 625
 * grass clones named from that ground row's grassID, a floor texture named after the row's ground
 * column, a water canvas drawn by the game camera, no lawn mower, one boss round, and output that
 * mentions mission 1 and holds no error.
 */
using Qarth;
using SydaTia.Game;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void StartBuildsTheFieldOfTheFirstGround()
        {
            string output = null;
            GameCtrl game = null;
            // The controller is assigned inside the lambda, so the test keeps it while Play.Output
            // hands back the text for the output checks.
            output = Play.Output(() => game = Play.Start());
            TDGround ground = TDGroundTable.GetData(1);

            Assert.Equal(625, game.GrassRoot.transform.childCount);
            for (int i = 0; i < 625; i++)
            {
                Assert.Equal(ground.grassID + "(Clone)", game.GrassRoot.transform.GetChild(i).name);
            }
            // Child 1 of the floor carries the ground material, and its first material's texture
            // name must equal the row's ground value.
            Texture floorTex = game.Floor.transform.GetChild(1).GetComponent<Renderer>().materials[0].mainTexture;
            Assert.Equal(ground.ground, floorTex.name);
            Canvas canvas = GameObject.Find("WaterBgCanvas(Clone)").GetComponent<Canvas>();
            Assert.Same(game.Camera.GetComponent<Camera>(), canvas.worldCamera);
            Assert.Null(game.LawnMower);
            Assert.Equal(1, DataClassHandler<GameData>.data.GetBossRoundCount());
            Assert.Contains("MissionNum 1", output);
            Assert.DoesNotContain("Error:", output);
        }
    }
}
