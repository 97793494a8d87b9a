// The start: does the engine's part on the stand-in. It loads the Loader scene, then runs frames of 1/60 s
// and takes one command a line from standard input until it ends (the commands are in README.md).
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		// Passing "--webplayer" anywhere among the arguments starts the game as a web player.
		// After that, each line read from standard input is run in turn until the input ends, and
		// Run's reply is written out.
		Start(System.Array.IndexOf(args, "--webplayer") >= 0);
		string line;
		while ((line = System.Console.ReadLine()) != null)
			System.Console.Write(Run(line));
	}

	// A web player's Title and MainGame have not streamed in yet.
	public static void Start(bool webPlayer)
	{
		Application.platform = webPlayer ? RuntimePlatform.WindowsWebPlayer : RuntimePlatform.LinuxPlayer;
		// Clearing first means a later Start begins without any progress entries left over from an
		// earlier one.
		Application.streamProgress.Clear();
		if (webPlayer)
			Application.streamProgress["Title"] = Application.streamProgress["MainGame"] = 0;
		Scenes.Register();
		World.Load("Loader");
	}

	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	public static string Run(string line)
	{
		var words = line.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return "";
		// The spaces on both sides let only whole command names match. Without them, "ai" would be
		// found inside "wait".
		if (!" wait press key click axis mouse stream seed show send activate where ".Contains(" " + words[0] + " "))
			return "unknown command: " + words[0] + "\n";
		// Sets the fewest words each command needs. Axis, mouse, stream and send need three, show
		// needs only itself, and every other command needs two. For example, "axis Horizontal" has
		// two words, so it is refused.
		if (words.Length < (words[0] == "axis" || words[0] == "mouse" || words[0] == "stream" || words[0] == "send" ? 3 : words[0] == "show" ? 1 : 2))
			return "missing a value: " + line + "\n";
		switch (words[0])
		{
			case "wait":
				// Seconds become whole frames of 1/60 s. For example, "wait 0.5" runs 30 frames,
				// while a value under 1/120 s rounds to 0 and runs none.
				for (int i = (int)System.Math.Round(Number(words[1]) * 60); i > 0; i--)
					World.Frame(1 / 60f);
				return "";
			case "press": Input.buttonsDown.Add(words[1]); return "";
			case "key": Input.keysDown.Add((KeyCode)System.Enum.Parse(typeof(KeyCode), words[1])); return "";
			case "click": Input.mouseButtonsDown.Add(int.Parse(words[1])); return "";
			case "axis": Input.axes[words[1]] = Number(words[2]); return "";
			case "mouse": Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0); return "";
			case "stream": Application.streamProgress[words[1]] = Number(words[2]); return "";
			case "seed": Random.InitState(int.Parse(words[1])); return "";
			case "show": return Show();
		}

		// Only send, activate and where reach this point. Each names an object in words[1], and
		// words[3], when given, names the other party of a message.
		var target = Find(words[1]);
		var other = words.Length > 3 ? Find(words[3]) : null;
		if (target == null || (words.Length > 3 && other == null))
			return "no object " + (target == null ? words[1] : words[3]) + "\n";
		if (words[0] == "activate")
			target.SetActive(true);
		else if (words[0] == "where")
			return words[1] + ": " + (target.activeInHierarchy ? "active" : "inactive") + " at " + target.transform.position + "\n";
		else if (words[2].StartsWith("OnCollision"))
			World.Send(target, words[2], new Collision(other));
		else
			World.Send(target, words[2], other == null ? null : other.GetComponent<Collider>());
		return "";
	}

	// NAME#N is the N-th live object of that name, counted from 0 in the order they were made.
	public static GameObject Find(string name)
	{
		// When there is no '#', or the text after it is not a whole number, index stays 0. So
		// "Bomb" means "Bomb#0", and in "A#x" the name is kept whole. A negative number such as
		// "#-1" finds nothing.
		int hash = name.LastIndexOf('#'), index = 0;
		if (hash >= 0 && int.TryParse(name.Substring(hash + 1), out index))
			name = name.Substring(0, hash);
		var found = World.objects.FindAll(o => o.name == name);
		return index >= 0 && index < found.Count ? found[index] : null;
	}

	static string Show()
	{
		// Lists the current level's name, then each enabled label on an active object, then each
		// listener's own active flag, which may differ from whether it is active in the hierarchy.
		var text = new StringBuilder("level: " + World.levels[Application.loadedLevel] + "\n");
		foreach (var go in World.objects)
		{
			var label = go.GetComponent<UnityEngine.UI.Text>();
			if (label != null && label.enabled && go.activeInHierarchy)
				text.Append(go.name + ": " + label.text + "\n");
		}
		foreach (var listener in Scenes.listeners)
			text.Append(listener.name + ": " + (listener.activeSelf ? "active" : "inactive") + "\n");
		if (Scenes.scoreListener != null)
			text.Append("score listener: " + Scenes.scoreListener.name + "\n");
		return text.ToString();
	}
}
