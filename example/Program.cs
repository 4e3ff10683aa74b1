// The host's part: what the Unity player does for this game. It puts the start object (GameplayMgr) in the
// scene, runs frames for the game seconds given on the command line, taps the screen now and then, and at
// the end prints what the screen would show. When the mower claim is up, it presses Claim as a player would.
using System;
using Qarth;
using SydaTia.Game;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            float seconds = args.Length > 0 ? float.Parse(args[0], System.Globalization.CultureInfo.InvariantCulture) : 5f;
            const float dt = 1f / 30f;
            GameplayMgr start = TMonoSingleton<GameplayMgr>.S;
            for (int frame = 0; frame * dt < seconds; frame++)
            {
                if (frame % 3 == 1)
                {
                    Host.Tap();
                }
                Host.Frame(dt);
                // The player claims the mower when the game offers it.
                AbstractPanel claim = TMonoSingleton<UIMgr>.S.FindPanel(UIID.Floor2CreatPanel);
                if (claim != null)
                {
                    Host.Press(claim.GetComponentInChildren<UnityEngine.UI.Button>());
                }
            }
            GameCtrl game = TMonoSingleton<GameCtrl>.S;
            Console.WriteLine("Coins: {0}  Mission: {1}  Ground: {2}", PlayerInfoMgr.playerCoins, game.TDMission.id, DataClassHandler<GameData>.data.GetGroundLv());
            return 0;
        }
    }
}
