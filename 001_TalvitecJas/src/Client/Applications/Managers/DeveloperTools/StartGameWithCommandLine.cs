/*
 * Reads the process command line and, when a room id is given, fills the static GameRoomInfo so
 * the client joins a game server directly. Do returns false without touching GameRoomInfo when
 * there are no arguments or no room id. Flags override defaults for server, port, map, character
 * and drop team. The --frame flag resizes the window and moves it into one cell of a 3 by 3 grid
 * on the main display through the Win32 SetWindowPos call. The player gets a generated name.
 */
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Simulation;
using Talvitec.Jas.Shared.Performance;
using Talvitec.Jas.Shared.Utils;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;
using Screen = UnityEngine.Screen;

namespace Talvitec.Jas.Client.Applications.Managers.DeveloperTools
{
	public static class StartGameWithCommandLine
	{
		[DllImport("user32.dll")]
		static extern bool SetWindowPos(IntPtr hwnd, int hWndInsertAfter, int X, int Y, int cx, int cy, int uFlags);

		public static bool Do(IPlayerManagerHighLevel playerManager)
		{
			string[] args = Environment.GetCommandLineArgs();
			if (args.Length == 0)
			{
				return false;
			}

			string roomId = null;
			string levelName = null;
			string dropTeam = null;
			string gameServerAddress = "127.0.0.1";
			int gameServerPort = 9050;
			Maybe<int> character = Maybe<int>.None;
			// Each flag reads its value from the next argument and advances i past it; unknown
			// arguments are ignored, and a repeated flag keeps its last value.
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--room":
					{
						i++;
						roomId = args[i];
						break;
					}
					case "--map":
					{
						i++;
						levelName = args[i];
						break;
					}
					case "--server":
					{
						i++;
						gameServerAddress = args[i];
						break;
					}
					case "--port":
					{
						i++;
						// Int32.Parse throws FormatException on a non-numeric port, character or
						// frame value.
						gameServerPort = Int32.Parse(args[i]);
						break;
					}
					case "--character":
					{
						i++;
						character = Maybe<int>.Some(Int32.Parse(args[i]));
						break;
					}
					case "--frame":
					{
						i++;
						// The window is moved while the arguments are still being parsed, before
						// the room id is checked.
						SetWindowPosition(Int32.Parse(args[i]));
						break;
					}
					case "--dropteam":
					{
						i++;
						dropTeam = args[i];
						break;
					}
				}
			}

			// Without a room id, nothing below runs and GameRoomInfo is left unchanged.
			if (String.IsNullOrWhiteSpace(roomId))
			{
				return false;
			}

			Versioned<JasGameConfig> config = playerManager.PlayerState.Config;
			var sceneList =
				SceneListSettings.Load();

			GameRoomInfo.ServerAddress = gameServerAddress;
			GameRoomInfo.ServerPort = gameServerPort;
			GameRoomInfo.RoomId = roomId;
			GameRoomInfo.PlayerName = GeneratePlayerName();
			// Fixed settings for this start path: no local network simulation, PC controls, no
			// performance tracking and the BeaconRush mode.
			GameRoomInfo.LocalNetworkSimulation = SimulationKind.None;
			GameRoomInfo.PcControls = true;
			GameRoomInfo.TrackPerformance = Maybe<PerformanceSettings>.None;
			GameRoomInfo.GameMode = GameMode.BeaconRush;
			GameRoomInfo.SpawnCharacter = character;
			// Without --map, the first battle scene in the scene list is used.
			GameRoomInfo.SceneName = String.IsNullOrWhiteSpace(levelName)
				? sceneList.battleSceneList.First().name
				: levelName;

			GameRoomInfo.DropTeam = StartDropTeam.Create(config.Value, "DropTeams/" + dropTeam);
			return true;
		}

		static string GeneratePlayerName()
		{
			string playerName = "Player ";
			var random = new System.Random();
			for (int i = 0; i < 5; i++)
			{
				// Appends five characters, each picked by a random index taken modulo
				// Alphabet.Size, after "Player ".
				playerName += Alphabet.Chars[Math.Abs(random.Next()) % Alphabet.Size];
			}

			return playerName;
		}
		
		static void SetWindowPosition(int windowFrame)
		{
			// Frames 1 to 9 map row by row onto this 3 by 3 grid, e.g. frame 5 is (1, 1); any
			// other frame is out of the array's range.
			Point[] spots =
			{
				new(0, 0), new(1, 0), new(2, 0),
				new(0, 1), new(1, 1), new(2, 1),
				new(0, 2), new(1, 2), new(2, 2)
			};

			// Subtracting 20 and 100 leaves room for two 10-pixel horizontal and two 50-pixel
			// vertical gaps; a 1920x1080 display gives cells of about 633x326.
			float width = (Display.main.systemWidth - 20) / 3f;
			float height = (Display.main.systemHeight - 100) / 3f;
			Point window = spots[windowFrame - 1];
			// Each step right adds a cell plus a 10-pixel gap and each step down a cell plus 50
			// pixels, so frame 5 on 1920x1080 sits near (643, 376).
			float x = window.X * (width + 10);
			float y = window.Y * (height + 50);

			Screen.SetResolution((int)width, (int)height, FullScreenMode.Windowed);
			SetWindowPos(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, 0, (int)x, (int)y, 0, 0, 0x0005);
		}
	}
}
