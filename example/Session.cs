using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// One run of the game: starts it behind the preloader, turns typed commands into taps, swipes, touches and keys,
/// steps the frames, and prints what a player would see.
/// </summary>
public class Session
{
	public const float FrameTime = 1f / 30f;
	const float SettleTime = 1f;
	const float SwipeSettleTime = 0.2f;
	const string Usage = "commands: tap NAME, swipe X Y DIR, down X Y, move X Y, up, key NAME, where NAME, wait SECONDS, reset NAME, show, quit\n";

	public Session(string dataFolder, SystemLanguage language, RuntimePlatform platform)
	{
		Host.Reset(dataFolder, language, platform);
		Scenes.Register();
		Host.LoadScene(0);
		for (int frame = 0; frame < 600 && UnityEngine.Object.FindObjectOfType(typeof(Preloader)) != null; frame++)
		{
			Host.Step(FrameTime);
		}
		Wait(SettleTime);
	}

	public void Wait(float seconds)
	{
		for (float time = 0f; time < seconds; time += FrameTime)
		{
			Host.Step(FrameTime);
		}
	}

	/// <summary>
	/// Runs one command and returns what it prints; one it can't read prints the usage.
	/// </summary>
	public string Do(string command)
	{
		string[] words = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string rest = words.Length > 1 ? command.Trim().Substring(words[0].Length).Trim() : "";
		try
		{
			return Run(words, rest);
		}
		catch (Exception e) when (Mistyped(e))
		{
			return Usage;
		}
	}

	/// <summary>
	/// What parsing a typed word that isn't a name, number or part of the command throws.
	/// </summary>
	public static bool Mistyped(Exception e)
	{
		return e is ArgumentException || e is FormatException || e is IndexOutOfRangeException;
	}

	string Run(string[] words, string rest)
	{
		switch (words.Length == 0 ? "" : words[0])
		{
			case "":
				return "";
			case "tap":
				return Tap(rest);
			case "swipe":
				return Swipe(int.Parse(words[1]), int.Parse(words[2]), Enum.Parse<CellDirection>(words[3], true));
			case "down":
			case "move":
				Host.Touch(new Vector3(Number(words[1]), Number(words[2]), 0f), true);
				Host.Step(FrameTime);
				return "";
			case "up":
				Host.Touch(Input.mousePosition, false);
				Host.Step(FrameTime);
				return "";
			case "key":
				Host.KeyUp(Enum.Parse<KeyCode>(rest, true));
				Host.Step(FrameTime);
				Wait(SettleTime);
				return "";
			case "where":
				GameObject target = Find(rest, false);
				Vector3? point = target == null ? null : ScreenPoint(target);
				return point == null ? "no " + rest + " on the screen\n" : string.Format(CultureInfo.InvariantCulture, "{0:0} {1:0}\n", point.Value.x, point.Value.y);
			case "wait":
				Wait(Number(words[1]));
				return "";
			case "reset":
				GameObject inspected = Find(rest, false);
				if (inspected == null)
				{
					return "nothing called " + rest + "\n";
				}
				// The inspector puts each component's fields back to their defaults before it sends Reset.
				foreach (MonoBehaviour behaviour in inspected.GetComponents<MonoBehaviour>())
				{
					object defaults = Activator.CreateInstance(behaviour.GetType(), true);
					foreach (System.Reflection.FieldInfo field in behaviour.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
					{
						field.SetValue(behaviour, field.GetValue(defaults));
					}
				}
				inspected.SendMessage("Reset");
				return "";
			case "show":
				return Show();
			default:
				return Usage;
		}
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The active object of that name (a copy's "(Clone)" may be left out); a tappable one has an enabled collider.
	/// </summary>
	static GameObject Find(string name, bool tappable)
	{
		return Host.LiveObjects().FirstOrDefault(go => (go.name == name || go.name == name + "(Clone)") && (!tappable || (go.collider != null && go.collider.enabled)));
	}

	/// <summary>
	/// Where the first camera that shows the object's layer sees it.
	/// </summary>
	static Vector3? ScreenPoint(GameObject target)
	{
		foreach (Camera camera in Host.Cameras().Where(c => (c.cullingMask & (1 << target.layer)) != 0))
		{
			Vector3 point = camera.WorldToScreenPoint(target.transform.position);
			if (point.x >= 0f && point.y >= 0f && point.x <= Screen.width && point.y <= Screen.height)
			{
				return point;
			}
		}
		return null;
	}

	/// <summary>
	/// As NGUI: press, release and click on the object; an object that takes no NGUI messages gets a touch at its
	/// place on the screen.
	/// </summary>
	string Tap(string name)
	{
		GameObject target = Find(name, true);
		if (target == null)
		{
			return "nothing to tap called " + name + "\n";
		}
		MonoBehaviour[] receivers = target.GetComponents<MonoBehaviour>();
		if (receivers.Count(r => Host.Send(r, "OnPress", true)) > 0)
		{
			Host.Step(FrameTime);
			foreach (MonoBehaviour receiver in target.GetComponents<MonoBehaviour>())
			{
				Host.Send(receiver, "OnPress", false);
			}
			foreach (MonoBehaviour receiver in target.GetComponents<MonoBehaviour>())
			{
				Host.Send(receiver, "OnClick");
			}
			Host.Step(FrameTime);
		}
		else if (receivers.Count(r => Host.Send(r, "OnClick")) > 0)
		{
			Host.Step(FrameTime);
		}
		else
		{
			Vector3 point = ScreenPoint(target) ?? Vector3.zero;
			Host.Touch(point, true);
			Host.Step(FrameTime);
			Host.Touch(point, false);
			Host.Step(FrameTime);
		}
		Wait(SettleTime);
		return "";
	}

	/// <summary>
	/// A touch from the cell's place that moves 60 pixels in the direction over four frames; a failed swipe's
	/// replay is still on the board just after.
	/// </summary>
	string Swipe(int x, int y, CellDirection direction)
	{
		if (Board.board.Data == null || Camera.main == null)
		{
			return "no board to swipe\n";
		}
		Vector3 start = Camera.main.WorldToScreenPoint(Board.board.GetCellPosition(x, y));
		Vector3 step = direction == CellDirection.Up ? new Vector3(0f, 15f, 0f) : direction == CellDirection.Down ? new Vector3(0f, -15f, 0f)
			: direction == CellDirection.Left ? new Vector3(-15f, 0f, 0f) : new Vector3(15f, 0f, 0f);
		for (int i = 0; i <= 4; i++)
		{
			Host.Touch(start + step * i, true);
			Host.Step(FrameTime);
		}
		Host.Touch(start + step * 4f, false);
		Host.Step(FrameTime);
		Wait(SwipeSettleTime);
		return "";
	}

	public string Show()
	{
		StringBuilder text = new StringBuilder();
		text.AppendLine("screen: " + MenuManager.CurrentScreen + "   gold: " + (UserResourceData.instance == null ? 0 : UserResourceData.instance.GoldAmount));
		if (Board.board != null && Board.board.Data != null)
		{
			text.AppendLine("board:");
			for (int y = 0; y < Board.board.Data.Rows; y++)
			{
				text.Append("  ");
				for (int x = 0; x < Board.board.Data.Cols; x++)
				{
					text.Append(CellText((Cell)Board.board.GetCell(x, y)));
				}
				text.AppendLine();
			}
		}
		HandyHint hint = UnityEngine.Object.FindObjectOfType(typeof(HandyHint)) as HandyHint;
		if (hint != null && hint.hand.activeInHierarchy)
		{
			Cell start = (Cell)hint.StartCell;
			text.AppendLine("hand: swipe " + start.x + " " + start.y + " " + hint.Direction);
		}
		foreach (LevelHintDisplay step in Host.LiveObjects().Select(go => go.GetComponent<LevelHintDisplay>()).Where(d => d != null))
		{
			CellDirection direction = Enum.Parse<CellDirection>(((HintDirection)step.stepHint.direction).ToString(), true);
			text.AppendLine("hint " + step.stepTextMesh.text + ": " + step.stepHint.x + " " + step.stepHint.y + " " + direction + (step.boneSprite.color == step.colorsOfHistory[0] ? " (newest)" : " (past)"));
		}
		foreach (UILabel label in Host.LiveObjects().Select(go => go.GetComponent<UILabel>()).Where(l => l != null && l.enabled && l.alpha > 0f && l.text.Length > 0))
		{
			text.AppendLine("  " + label.name + ": " + label.text.Replace("\n", " / ") + Sprites(label.gameObject));
		}
		text.AppendLine("tap: " + string.Join(", ", Host.LiveObjects().Where(go => go.collider != null && go.collider.enabled).Select(go => go.name.Replace("(Clone)", "") + Sprites(go)).Distinct()));
		Report(text, "opened", Host.urlsOpened);
		Report(text, "played", Host.soundsPlayed);
		Report(text, "billing", Host.billingCalls);
		return text.ToString();
	}

	/// <summary>
	/// The sprites shown under the object (enabled, in an active object, not transparent), each with its sprite's name
	/// where the game set one.
	/// </summary>
	static string Sprites(GameObject go)
	{
		string[] shown = go.GetComponentsInChildren<UISprite>().Where(s => s.enabled && s.alpha > 0f)
			.Select(s => s.name.Replace("(Clone)", "") + (s.spriteName.Length == 0 ? "" : " " + s.spriteName)).ToArray();
		return shown.Length == 0 ? "" : " [" + string.Join(", ", shown) + "]";
	}

	static string CellText(Cell cell)
	{
		MarkCellAsUsed marker = cell.GetCellObject<MarkCellAsUsed>();
		Dispenser dispenser = cell.GetCellObjectOfType(CellObjectType.FireWallDispenser) as Dispenser;
		if (!cell.Useable)
		{
			return "#";
		}
		if (marker != null && marker.negativeMarker.alpha > 0f)
		{
			return "x";
		}
		if (dispenser != null)
		{
			return dispenser.Complete() ? "*" : dispenser.blocks.ToString();
		}
		return cell.GetCellObjectOfType(CellObjectType.SoilDispensed) != null ? "o" : ".";
	}

	static void Report(StringBuilder text, string heading, System.Collections.Generic.List<string> things)
	{
		if (things.Count > 0)
		{
			text.AppendLine(heading + ": " + string.Join(", ", things));
			things.Clear();
		}
	}
}
