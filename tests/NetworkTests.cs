/*
 * Checks the local two-player board, the online MyComplexTry players with MyTryAlwaysBoard, the
 * simpler mySimpleTry scene and the parts a network player turns on. Turns and power-ups live in
 * statics such as PowerUpHandler.powerUps and isWhiteTurn, so tests read or reset them directly.
 * Private command and RPC methods are called by reflection, and isLocalPlayer is set by hand so
 * one process can act as the other side.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

namespace Tests
{
    /// <summary>Jobs 9 to 12: two players on one device, the online match and the network scripts.</summary>
    public class NetworkTests : Play
    {
        [Fact]
        public void TwoPlayersOnOneDeviceAlternateAndABoxKeepsTheTurn()
        {
            Do("load player");
            // The power-ups placed at load are six, with these names in any order.
            Assert.Equal(new[] { "clock", "dizzy", "dugout", "duo-skip", "dynamite", "three" }, PowerUpHandler.powerUps.Select(p => p.powerUpName).OrderBy(n => n));
            // x*10+y gives each cell its own number while y stays below 10, for example (4,0)
            // gives 40, so six distinct values mean no two power-ups share a cell.
            Assert.Equal(6, PowerUpHandler.powerUps.Select(p => p.x * 10 + p.y).Distinct().Count());
            // Cleared so the drags below cannot land on a power-up that was placed at random.
            PowerUpHandler.powerUps.Clear();
            Board board = Script<Board>();
            Assert.Equal(Players.Blue, board.player);
            Do("drag 0-0 0-1");
            Assert.Equal(Players.Red, board.player);
            // Turns go Red, Blue, Red, so Red draws the fourth side of box (0,0), scores 5 and
            // keeps the turn, while Blue holds two lines.
            Do("drag 0-1 1-1", "drag 1-1 1-0", "drag 1-0 0-0");
            Assert.Equal(2, Count("blue line"));
            Assert.Equal("5", Text("red score"));
            Assert.Equal(1, Count("red box"));
            Assert.Equal(Players.Red, board.player);
        }

        [Fact]
        public void BoardPowerUpsAddThreeTakeABoxAndBlowOneUp()
        {
            Do("load player");
            PowerUpHandler.powerUps.Clear();
            PowerUpHandler.powerUps.Add(new PowerUpsType(0, 0, "three", null));
            PowerUpHandler.powerUps.Add(new PowerUpsType(4, 0, "dugout", null));
            PowerUpHandler.powerUps.Add(new PowerUpsType(2, 2, "dynamite", null));
            // Around draws the sides in turn; Red closes box (0,0) on the "three" cell, and the
            // score reads 8 instead of a plain box's 5.
            Do(Around(0, 0));
            Assert.Equal("8", Text("red score"));
            // Red kept the turn, so Blue draws the fourth side here; afterwards Red's box is gone
            // and Blue holds both.
            Do(Around(4, 0));
            Assert.Equal(0, Count("red box"));
            Assert.Equal(2, Count("blue box"));
            // Blue kept the turn, so Red closes this box; Blue then has one box fewer and one blue
            // explosion is shown.
            Do(Around(2, 2));
            Assert.Equal(1, Count("red box"));
            Assert.Equal(1, Count("blue box"));
            Assert.Equal(1, Count("blue explosion"));
        }

        [Fact]
        public void OnlineTheRightPlayerOpensAndABoxScoresForTheSideThatClosesIt()
        {
            Do("load online");
            MyTryAlwaysBoard board = Script<MyTryAlwaysBoard>();
            Do("drag 0-0 0-0", "hover 0-1");
            Assert.False(MyComplexTry.isWhiteTurn);
            // Red draws the first and third sides and Blue closes the box, so the score goes to
            // blue, not red.
            Do(Around(0, 0));
            Assert.Equal(2, Count("red line"));
            Assert.Equal(1, Count("blue box"));
            Assert.Equal("5", Text("blue score"));
            Assert.Equal("0", Text("red score"));
            Assert.True(MyComplexTry.isWhiteTurn);
            // After the drag, MakeLineOrNo must still accept this pair, and the turn passes back.
            Do("drag 5-5 5-6");
            Assert.True(board.MakeLineOrNo("dot 5-5", "dot 5-6"));
            Assert.False(MyComplexTry.isWhiteTurn);
        }

        [Fact]
        public void TheLineCommandRefusesWhatIsNoLineAndEveryClientDrawsTheMoversColour()
        {
            Do("load online");
            MyComplexTry right = GameObject.Find("right player").GetComponent<MyComplexTry>();
            MethodInfo command = typeof(MyComplexTry).GetMethod("CmdServerGenrateLine", BindingFlags.Instance | BindingFlags.NonPublic);
            // A diagonal pair, a repeated dot, the 8-6/9-6 pair and a name that does not start
            // with "dot"; none may draw a line or change the turn.
            foreach (string[] dots in new[] { new[] { "dot 0-0", "dot 1-1" }, new[] { "dot 0-0", "dot 0-0" }, new[] { "dot 8-6", "dot 9-6" }, new[] { "line 0-0", "dot 0-1" } })
            {
                command.Invoke(right, new object[] { false, dots[0], dots[1] });
            }
            Assert.Equal(0, Count("red line") + Count("blue line"));
            Assert.False(MyComplexTry.isWhiteTurn);
            command.Invoke(right, new object[] { false, "dot 0-0", "dot 0-1" });
            Assert.Equal(1, Count("red line"));
            Assert.True(MyComplexTry.isWhiteTurn);
            MyComplexTry left = GameObject.Find("left player").GetComponent<MyComplexTry>();
            // With the left player no longer local, the RPC draws as a remote client sees the
            // move, in blue.
            left.isLocalPlayer = false;
            typeof(MyComplexTry).GetMethod("RpcClientsInstantiateLine", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(left, new object[] { "vertical", -4f, -2.5f });
            Assert.Equal(1, Count("blue line"));
        }

        [Fact]
        public void ASimpleClickSpawnsAndStoresTheBoxOfThePlayerToMoveAndPassesTheTurn()
        {
            // Each click spawns a box named after the turn flag, stores it and flips the flag.
            Do("load simple", "click");
            mySimpleTryStoreData store = Script<mySimpleTryStoreData>();
            Assert.Equal("False box", store.listOfObject.Single().name);
            Assert.True(mySimpleTry.isWhiteTurn);
            // The same side clicking again out of turn adds nothing.
            Do("click");
            Assert.Single(store.listOfObject);
            GameObject.Find("white player").GetComponent<mySimpleTry>().isLocalPlayer = true;
            GameObject.Find("black player").GetComponent<mySimpleTry>().isLocalPlayer = false;
            Do("click");
            Assert.Equal("True box", store.listOfObject[1].name);
            Assert.False(mySimpleTry.isWhiteTurn);
        }

        [Fact]
        public void ANetworkPlayerTurnsOnItsSharedPartThenItsLocalOrRemotePart()
        {
            Do("load online");
            Assert.True(Shown("left shared part") && Shown("left local part"));
            Assert.False(Shown("left remote part"));
            // Reloading and clearing isLocalPlayer before the first Frame makes the left player
            // start as a remote one.
            Host.Load("online");
            foreach (NetworkBehaviour script in GameObject.Find("left player").GetComponents<NetworkBehaviour>())
            {
                script.isLocalPlayer = false;
            }
            Host.Frame();
            Assert.True(Shown("left shared part") && Shown("left remote part"));
            Assert.False(Shown("left local part"));
            Assert.True(Shown("right local part"));
        }
    }
}
