// The start command's host: it does Unity's part only. Scenes are built by GarageScene/RaceScene,
// the frame loop is UnityEngine.EngineHost, and commands come on stdin, one a line:
//   click NAME | press NAME | release NAME | drag DX DY | type NAME TEXT | key NAME | wait SECONDS | show | quit
// Each command then runs one frame. A click on an inactive object, or on one whose collider is
// disabled (a disabled button), is refused. `show` prints "path: text" per active UILabel and
// "path [sprite]" per active UISprite on stdout, then "--"; the game's log goes to stderr.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

static class Program
{
	static void Main()
	{
		Application.onLoadScene = name => { if (name == "garage") GarageScene.Build(); else RaceScene.Build(name); };
		Application.LoadLevel("garage");
		EngineHost.Step();
		string line;
		while (!EngineHost.quit && (line = Console.ReadLine()) != null)
		{
			var a = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0) continue;
			string arg = a.Length > 1 ? a[1] : "";
			GameObject go;
			switch (a[0])
			{
				case "click":
				case "press":
				case "release":
					if ((go = Target(arg)) == null) break;
					EngineHost.Step(() =>
					{
						if (go.GetComponent<NGUIClick>() == null) go.AddComponent<NGUIClick>();
						if (a[0] == "click") go.SendMessage("OnClick"); else go.SendMessage("OnPress", a[0] == "press");
					});
					break;
				case "drag":
					var d = new Vector2(float.Parse(arg, CultureInfo.InvariantCulture), float.Parse(a[2], CultureInfo.InvariantCulture));
					EngineHost.Step(() => { if (UICamera.fallThrough != null) UICamera.fallThrough.SendMessage("OnDrag", d); });
					break;
				case "type":
					string text = a.Length > 2 ? a[2] : "";
					if (EngineHost.SubmitKeyboard(text)) { EngineHost.Step(); break; }
					if ((go = Target(arg)) == null) break;
					EngineHost.Step(() =>
					{
						go.SendMessage("OnSelect", true);
						go.SendMessage("OnInput", text);
						go.SendMessage("OnSelect", false);
					});
					break;
				case "key":
					if (Enum.TryParse(arg, true, out KeyCode k)) EngineHost.PressKey(k); else Console.WriteLine("unknown key: " + arg);
					EngineHost.Step();
					break;
				case "wait":
					// The frames keep pace with the clock, as on a phone: the game's timers read the real time.
					var clock = Stopwatch.StartNew();
					int frames = (int)Math.Round(double.Parse(arg, CultureInfo.InvariantCulture) / EngineHost.kStep);
					for (int i = 1; i <= frames && !EngineHost.quit; i++)
					{
						EngineHost.Step();
						int ahead = (int)(i * EngineHost.kStep * 1000 - clock.ElapsedMilliseconds);
						if (ahead > 0) Thread.Sleep(ahead);
					}
					EngineHost.Step();
					break;
				case "show":
					foreach (UILabel l in EngineHost.Components(typeof(UILabel), false))
						if (l.enabled) Console.WriteLine(EngineHost.Path(l.transform) + ": " + (l.text ?? "").Replace("\n", "\\n"));
					foreach (UISprite s in EngineHost.Components(typeof(UISprite), false))
						if (s.enabled) Console.WriteLine(EngineHost.Path(s.transform) + " [" + s.spriteName + "]");
					Console.WriteLine("--");
					EngineHost.Step();
					break;
				case "quit":
					Application.Quit();
					break;
				default:
					Console.WriteLine("unknown command: " + a[0]);
					break;
			}
		}
	}

	// The active object named name; a name nothing carries is made under "UI Root".
	static GameObject Target(string name)
	{
		var go = EngineHost.Find(name, false);
		if (go == null && EngineHost.Find(name, true) != null)
		{
			Console.WriteLine("refused: " + name + " is inactive");
			return null;
		}
		if (go == null)
		{
			var root = Array.Find(EngineHost.Roots, r => r.name == "UI Root") ?? new GameObject("UI Root");
			go = root.transform.Find(name).gameObject;
		}
		if (Array.Exists(go.GetComponents<Collider>(), c => !c.enabled))
		{
			Console.WriteLine("refused: " + name + " is disabled");
			return null;
		}
		return go;
	}
}
