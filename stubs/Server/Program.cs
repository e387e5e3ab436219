// Stand-in for the game's servers: runs GameServer on 127.0.0.1 until killed.
using System;
using System.Threading;
using Server;

var server = new GameServer { Log = Console.WriteLine, StartCoins = long.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_COINS"), out var coins) ? coins : 1000 }
    .Start(int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out var port) ? port : 5080);
Console.WriteLine($"game server stand-in on http://127.0.0.1:{server.Port}/ (story folder {server.StoryDir})");
Thread.Sleep(Timeout.Infinite);
