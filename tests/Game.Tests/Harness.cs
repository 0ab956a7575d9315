using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;
using Random = UnityEngine.Random;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test: its own prefs file and server store, the game's and services' statics as a new process has them.
public abstract class GameTest : IDisposable
{
	/// <summary>
	/// Each test gets its own temporary folder; Dispose deletes it with all the game wrote there.
	/// </summary>
	readonly string dir = Directory.CreateTempSubdirectory("ss2-tests-").FullName;
	/// <summary>
	/// Kept so Dispose can put it back after a test that switches to another culture.
	/// </summary>
	readonly System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;

	protected GameTest()
	{
		// Gyroscope and gamepad are cleared so a device has neither unless a test sets them; tests
		// run one at a time because these variables are process-wide.
		Environment.SetEnvironmentVariable("SS2_SERVER_STORE", Path.Combine(dir, "server.store"));
		Environment.SetEnvironmentVariable("SS2_GYROSCOPE", null);
		Environment.SetEnvironmentVariable("SS2_GAMEPAD", null);
		Device("device-1");
	}

	public void Dispose()
	{
		// Paid answers are turned off again so a later test's purchases start unpaid.
		IAP.AnswerPaidForTest(false);
		System.Globalization.CultureInfo.CurrentCulture = culture;
		Directory.Delete(dir, true);
	}

	// a device: its prefs file (written with these key=value pairs when given) and its id
	protected void Device(string id, params string[] prefs)
	{
		string file = Path.Combine(dir, id + ".prefs");
		Environment.SetEnvironmentVariable("SS2_PREFS", file);
		Environment.SetEnvironmentVariable("SS2_DEVICE_ID", id);
		// Each key=value is written as key, s and value separated by tabs. With no pairs an
		// existing file for that id is left as it is, so a relaunch keeps its prefs.
		if (prefs.Length > 0) File.WriteAllLines(file, prefs.Select(p => p.Replace("=", "\ts\t")));
	}

	// a returning player who has a name and has seen the tutorial
	protected void Player(params string[] prefs)
	{
		Device("device-1", new[] { "LaunchedBefore=1", "PlayerName=Bobby" }.Concat(prefs).ToArray());
		Launch();
	}

	/// <summary>
	/// Compiler-generated and generic types are skipped: closures hold no game state, and fields of
	/// an open generic type can't be read or set.
	/// </summary>
	static readonly Type[] StaticTypes = typeof(Game).Assembly.GetTypes()
		.Concat(typeof(IAP).Assembly.GetTypes().Where(t => t == typeof(IAP) || t.Namespace is "GameServer" or "Heyzap" or "GameCenter"))
		.Where(t => !t.ContainsGenericParameters && !t.Name.Contains('<') && !t.IsDefined(typeof(CompilerGeneratedAttribute), false))
		.ToArray();

	static void ResetStatics()
	{
		foreach (Type t in StaticTypes)
		{
			FieldInfo[] fields = t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			// Readonly fields are left for the initializer to reassign; const fields have no
			// storage to set.
			var kept = fields.Where(f => f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToList();
			foreach (FieldInfo f in fields.Where(f => !f.IsInitOnly && !f.IsLiteral))
				f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			// Runs after every other field is back at its default, so the initializer sees the
			// state a new process starts from.
			Initializer(t)?.Invoke();
			// a readonly collection that starts empty is emptied in place too (code may still hold the old one)
			foreach (var (f, old) in kept)
				if (f.GetValue(null) is ICollection { Count: 0 })
				{
					if (old is IDictionary d) d.Clear();
					else if (old is IList l && !l.IsFixedSize) l.Clear();
				}
		}
	}

	// reflection does not run a type initializer twice; a call to it from IL does
	static readonly System.Collections.Generic.Dictionary<Type, Action> initializers = new();
	static Action Initializer(Type t)
	{
		if (t.TypeInitializer == null) return null;
		if (!initializers.TryGetValue(t, out Action run))
		{
			// skipVisibility lets the method call the type's private initializer; one delegate per
			// type is built and cached.
			var method = new DynamicMethod("Init" + t.Name, null, Type.EmptyTypes, t.Module, true);
			ILGenerator il = method.GetILGenerator();
			il.Emit(OpCodes.Call, t.TypeInitializer);
			il.Emit(OpCodes.Ret);
			initializers[t] = run = (Action)method.CreateDelegate(typeof(Action));
		}
		return run;
	}

	// what the player does at launch, as a new process
	protected static void Launch()
	{
		// Statics are reset before Start; prefs and the server store stay on disk, as they would
		// between launches.
		ResetStatics();
		Program.Start();
	}

	protected static Game Game => Menus.Game_;
	protected static Menus Menu => Menus.Menu;

	protected static string Screen => Printer.Screen();

	protected static string Do(string command)
	{
		// Any non-null answer from Program.Command fails the test.
		Assert.Null(Program.Command(command));
		return Screen;
	}

	protected static string Tap(string button) => Do("tap " + button);
	/// <summary>
	/// Invariant culture keeps a decimal point in the seconds when a test sets a culture with a
	/// decimal comma.
	/// </summary>
	protected static void Wait(float seconds) => Do("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));

	// the shown text of that GUIText, or null when it is not shown
	protected static string Shown(string name) =>
		Screen.Split('\n').Where(l => l.StartsWith(name + ": ")).Select(l => l.Substring(name.Length + 2)).FirstOrDefault();

	/// <summary>
	/// Single: the screen must have exactly one buttons line.
	/// </summary>
	protected static bool IsButton(string name) => Screen.Split('\n').Single(l => l.StartsWith("buttons:")).Split(' ').Skip(1).Contains(name);

	// runs frames until the condition holds (fails after that much game time)
	protected static void Until(Func<bool> done, float seconds = 60)
	{
		for (int i = 0; !done(); i++)
		{
			// The limit counts frames at 30 per second of the given time: 60 s allows 1800 frames.
			Assert.True(i < seconds * 30, "not reached in " + seconds + " s");
			EngineHost.Frame();
		}
	}

	/// <summary>
	/// GetField gives null for an unknown name, so a misspelt field ends in a
	/// NullReferenceException.
	/// </summary>
	protected static T Get<T>(object target, string field) =>
		(T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);

	protected static void Set(object target, string field, object value) =>
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

	// a practice match of the first indoor mode, from the main menu to the moment the gun can fire
	protected static void StartPractice()
	{
		Tap("MainPlay");
		Tap("SuiteIndoor");
		Tap("PlayPractice");
		Tap("ModesPractice");
		Until(() => Guns.AllowFireReload, 10);
		Wait(0.5f);
	}

	protected static void UntilGameOver()
	{
		Until(() => Shown("GameOverHeaderText") != null, 50);
		Wait(3);
	}

	// runs a match to its last half second, then seeds the engine's Random so that the draws the game
	// makes at its end (video offer, rematch wish...) all fall in [low, high)
	protected static void EndMatchWithDraws(float low, float high)
	{
		Until(() => Guns.AllowFireReload && float.Parse(Shown("ScoreTimer"), System.Globalization.CultureInfo.InvariantCulture) < 0.5f, 50);
		// Seeds are tried from 1 up; each try reseeds and draws 8 values, so the seed found is
		// assigned again to restart the sequence at its first draw. First throws if no seed fits.
		Random.seed = Enumerable.Range(1, int.MaxValue - 1).First(s =>
		{
			Random.seed = s;
			return Enumerable.Range(0, 8).Select(i => Random.value).All(v => v >= low && v < high);
		});
		UntilGameOver();
	}

	// a match that another device reported to the server
	protected static void Recorded(string device, string name, int mode, string action) =>
		GameServer.Server.Answer("http://gameserver.example/System/ShootingShowdown2/GameReport.php", new System.Collections.Generic.Dictionary<string, string> {
			{ "DeviceID", device }, { "GameMode", mode.ToString() }, { "PlayerName", name }, { "RandomSeed", "4242" },
			{ "MatchPrefix", "0,,,3" }, { "MatchAction", action } });
}
