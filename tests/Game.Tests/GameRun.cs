using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

/// <summary>
/// One run of the example, as a player starts it: the host, the game and the engine stand-in are
/// loaded afresh (their statics are the game's state), and commands go in as the host reads them.
/// </summary>
public sealed class GameRun : IDisposable
{
	static readonly string dir = AppContext.BaseDirectory;
	readonly StringWriter output = new StringWriter();
	readonly object host;
	readonly MethodInfo run;
	readonly AssemblyLoadContext context;
	public readonly string Data;

	/// <summary>Starts the game with a data folder (a new empty one when none is given) and a screen "WxH" (640x960 when none is given).</summary>
	public GameRun(string data = null, string screen = null)
	{
		Data = data ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		context = new Isolated();
		if (screen != null) {
			string[] size = screen.Split('x');
			context.LoadFromAssemblyName(new AssemblyName("UnityEngine")).GetType("UnityEngine.Screen").GetMethod("SetResolution").Invoke(null, new object[] { int.Parse(size[0]), int.Parse(size[1]), false });
		}
		Type type = context.LoadFromAssemblyPath(Path.Combine(dir, "example.dll")).GetType("Host");
		host = Activator.CreateInstance(type, Data, output);
		run = type.GetMethod("Run");
	}

	/// <summary>Carries out the commands and returns what the game printed meanwhile.</summary>
	public string Run(params string[] commands)
	{
		int from = output.GetStringBuilder().Length;
		foreach (string c in commands) { run.Invoke(host, new object[] { c }); }
		return output.ToString().Substring(from);
	}

	/// <summary>Everything printed since the start.</summary>
	public string Output { get { return output.ToString(); } }

	/// <summary>A type of the running game (UnityEngine's or the game's).</summary>
	public Type TypeOf(string name)
	{
		foreach (Assembly a in context.Assemblies) {
			Type t = a.GetType(name);
			if (t != null) { return t; }
		}
		throw new ArgumentException("no type " + name);
	}

	/// <summary>The static members of a type of the running game, e.g. run.Type("SoundPlayer").Instance.</summary>
	public dynamic Type(string name) { return new Statics(TypeOf(name)); }

	sealed class Statics : System.Dynamic.DynamicObject
	{
		const BindingFlags all = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
		readonly Type type;
		public Statics(Type type) { this.type = type; }
		public override bool TryGetMember(System.Dynamic.GetMemberBinder binder, out object result)
		{
			PropertyInfo p = type.GetProperty(binder.Name, all);
			result = p != null ? p.GetValue(null) : type.GetField(binder.Name, all).GetValue(null);
			return true;
		}
		public override bool TrySetMember(System.Dynamic.SetMemberBinder binder, object value)
		{
			PropertyInfo p = type.GetProperty(binder.Name, all);
			if (p != null) { p.SetValue(null, value); } else { type.GetField(binder.Name, all).SetValue(null, value); }
			return true;
		}
		public override bool TryInvokeMember(System.Dynamic.InvokeMemberBinder binder, object[] args, out object result)
		{
			foreach (MethodInfo m in type.GetMethods(all)) {
				if (m.Name == binder.Name && m.GetParameters().Length == args.Length) {
					result = m.Invoke(null, args);
					return true;
				}
			}
			throw new MissingMethodException(type.Name, binder.Name);
		}
	}

	/// <summary>A value of one of the running game's enums.</summary>
	public dynamic Enum(string type, string name) { return System.Enum.Parse(TypeOf(type), name); }

	/// <summary>Quits as the player does: the saved data is written.</summary>
	public void Dispose()
	{
		host.GetType().GetMethod("Stop").Invoke(host, null);
		context.Unload();
	}

	sealed class Isolated : AssemblyLoadContext
	{
		public Isolated() : base(true) { }
		protected override Assembly Load(AssemblyName name)
		{
			string path = Path.Combine(dir, name.Name + ".dll");
			return name.Name == "example" || name.Name == "Game" || name.Name == "UnityEngine" ? LoadFromAssemblyPath(path) : null;
		}
	}
}
