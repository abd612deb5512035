// Stands in for the Unity engine: the player loop, which the Unity player runs and a host program runs here.
// Host API (for example/ and tests):
//   EngineHost.RegisterScene(name, build)  - a scene: build() makes its root objects (Awake runs after it returns)
//   EngineHost.SetBuildScenes(names...)    - the build list (index -> scene name) for LoadScene(int)
//   EngineHost.RegisterAsset<T>(path, fill) - an asset that is not written either: fill gives the blank placeholder of
//                                            type T whose path starts with path (a bundle's asset: bundle:asset) what the code relies on
//   EngineHost.Wire(event, script, method, argument) - a call that a prefab's inspector sets on a UI event (a persistent
//                                            call): the script's method by name, with the argument (an object, int, float, string or bool) or none
//   EngineHost.Lacks(prefab, types...)     - the code's components that a prefab does not carry: GetComponent gives null for
//                                            them on it and on its copies, where it would add them to any other object
//   EngineHost.RunFrame() / RunFrames(n)   - one frame / up to n frames, stopping when Application.Quit was called
//   EngineHost.QuitRequested, Exceptions   - Application.Quit seen; exceptions thrown by scripts (also logged)
//   EngineHost.Reset()                     - unloads everything and sets time back to 0 (between tests)
//   EngineHost.Assets                      - the art that whole-bundle and whole-folder loads list, one a line as the
//                                            code names it: bundle:asset (AssetBundle.LoadAllAssets), folder/asset
//                                            (Resources.LoadAll); each is a blank placeholder like any other art
//   EngineHost.FrameStep, Paced            - game seconds a frame (1/30); Paced: also wait that long in real time
//                                            (for a run against servers; unpaced frames wait for HTTP in flight to finish)
// Each frame: scene loads, FixedUpdate, trigger contacts (Physics), WaitForFixedUpdate, Start, Update, coroutines, Invoke, nav agents, animators, LateUpdate,
// WaitForEndOfFrame, deferred Destroy, then a wait until the Photon server has handled what was sent. Time advances by FrameStep (scaled by Time.timeScale).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static float FrameStep = 1f / 30f;
		public static bool Paced;
		public static readonly List<string> Assets = new List<string>();
		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static bool QuitRequested { get { return Application.s_quit; } }

		static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
		static readonly List<string> s_buildScenes = new List<string>();
		internal static bool s_deferActivation;

		public static void RegisterScene(string name, Action build) { s_builders[name] = build; }
		public static void SetBuildScenes(params string[] names) { s_buildScenes.Clear(); s_buildScenes.AddRange(names); }
		static readonly List<KeyValuePair<string, Action<Object>>> s_assets = new List<KeyValuePair<string, Action<Object>>>();
		public static void RegisterAsset<T>(string path, Action<T> fill) where T : Object { s_assets.Add(new KeyValuePair<string, Action<Object>>(path, o => { if (o is T) fill((T)o); })); }
		public static void Wire(Events.UnityEventBase evt, MonoBehaviour target, string method, object argument) { evt.m_persistent.Add(new KeyValuePair<MonoBehaviour, KeyValuePair<string, object>>(target, new KeyValuePair<string, object>(method, argument))); }
		public static void Lacks(GameObject prefab, params Type[] components) { prefab.m_lacks = components; }
		internal static void FillAsset(string path, Object o) { foreach (var a in s_assets) if (path.StartsWith(a.Key)) a.Value(o); }
		internal static bool HasScene(string name) { return s_builders.ContainsKey(name) || s_buildScenes.Contains(name); }
		internal static string SceneName(int index) { return index >= 0 && index < s_buildScenes.Count ? s_buildScenes[index] : null; }
		internal static int BuildIndex(string name) { return s_buildScenes.IndexOf(name); }
		internal static void BuildScene(string name) { Action b; if (s_builders.TryGetValue(name, out b)) b(); }

		public static int RunFrames(int n)
		{
			int i = 0;
			for (; i < n && !QuitRequested; i++) RunFrame();
			return i;
		}

		const int Fixed = 0, Update = 1, End = 2;
		static int s_seq;
		static void Phase(int p) { s_seq = Time.frameCount * 3 + p; }

		public static void RunFrame()
		{
			if (Paced) System.Threading.Thread.Sleep((int)(FrameStep * 1000));
			else WebTransfer.WaitForAll(10000);
			Time.Advance(FrameStep);
			Phase(Fixed);
			SceneManagement.SceneManager.ProcessLoads();
			List<MonoBehaviour> live = Live();
			foreach (MonoBehaviour b in live) if (b.m_on && b.m_started) Send(b, "FixedUpdate");
			Physics.StepTriggers(live);
			RunCoroutines(Fixed);
			Phase(Update);
			foreach (MonoBehaviour b in Live()) if (b.m_on && !b.m_started) { b.m_started = true; Send(b, "Start"); }
			live = Live();
			foreach (MonoBehaviour b in live) if (b.m_on && b.m_started) Send(b, "Update");
			RunCoroutines(Update);
			RunInvokes();
			AI.NavMeshAgent.StepAll(Time.deltaTime);
			Animator.StepAll(Time.deltaTime);
			foreach (MonoBehaviour b in live) if (b.m_on && b.m_started) Send(b, "LateUpdate");
			Phase(End);
			RunCoroutines(End);
			foreach (var d in s_destroys.ToList())
				if (d.Value <= Time.time) { s_destroys.Remove(d); if (d.Key) d.Key.DestroyNow(); }
			ExitGames.Client.Photon.PhotonPeer.WaitForReplies();
		}

		public static void Reset()
		{
			SceneManagement.SceneManager.Reset();
			s_behaviours.Clear(); s_coroutines.Clear(); s_invokes.Clear(); s_destroys.Clear(); Exceptions.Clear(); AI.NavMeshAgent.s_agents.Clear(); Animator.s_animators.Clear();
			Application.s_quit = false;
			s_seq = 0;
			Time.Reset();
		}

		// Scripts and their messages (found by name, private ones too, on the class or its bases).
		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		internal static void Track(MonoBehaviour b) { s_behaviours.Add(b); }
		static List<MonoBehaviour> Live() { s_behaviours.RemoveAll(b => b.m_destroyed); return s_behaviours.ToList(); }

		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			Dictionary<string, MethodInfo> byName;
			if (!s_methods.TryGetValue(type, out byName)) s_methods[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			string key = name + "/" + args;
			if (byName.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethodDefinition);
			return byName[key] = m;
		}
		internal static void Send(MonoBehaviour b, string message, params object[] args)
		{
			if (b.m_destroyed) return;
			MethodInfo m = FindMethod(b.GetType(), message, args.Length);
			if (m == null) return;
			try
			{
				object r = m.Invoke(b, args.Length == 0 ? null : args);
				if (r is IEnumerator && b.gameObject.activeInHierarchy) StartCoroutine(b, (IEnumerator)r, null);
			}
			catch (Exception e) { Report(e); }
		}
		internal static void Report(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Exceptions.Add(e);
			Debug.LogException(e);
		}

		// Coroutines: the first step runs at once; each later step when what it yielded is ready.
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { m_owner = owner, m_root = routine, m_method = method };
			co.m_stack.Push(routine);
			s_coroutines.Add(co);
			Step(co);
			return co;
		}
		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in s_coroutines) if (c.m_owner == (object)owner && which(c)) c.m_done = true;
		}
		static void RunCoroutines(int phase)
		{
			foreach (Coroutine c in s_coroutines.ToList())
				if (!c.m_done && !c.m_owner.m_destroyed && Ready(c, phase)) Step(c);
			s_coroutines.RemoveAll(c => c.m_done || c.m_owner.m_destroyed);
		}
		static bool Ready(Coroutine c, int phase)
		{
			if (s_seq <= c.m_waitSeq) return false;
			object w = c.m_wait;
			if (w is WaitForEndOfFrame) return phase == End;
			if (w is WaitForFixedUpdate) return phase == Fixed;
			if (phase != Update) return false;
			if (w is WaitForSeconds) return Time.time >= c.m_resumeAt;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).m_done;
			return true;
		}
		static void Step(Coroutine c)
		{
			while (!c.m_done)
			{
				if (c.m_stack.Count == 0)
				{
					// A coroutine waiting on this one (yield return StartCoroutine(...)) goes on at once.
					c.m_done = true;
					foreach (Coroutine waiter in s_coroutines.ToList()) if (waiter.m_wait == c && !waiter.m_done) Step(waiter);
					return;
				}
				IEnumerator top = c.m_stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); c.m_done = true; return; }
				if (!more) { c.m_stack.Pop(); continue; }
				object w = top.Current;
				if (w is IEnumerator) { c.m_stack.Push((IEnumerator)w); continue; }
				c.m_wait = w;
				c.m_waitSeq = s_seq;
				if (w is WaitForSeconds) c.m_resumeAt = Time.time + ((WaitForSeconds)w).m_Seconds;
				return;
			}
		}

		// Invoke.
		internal sealed class Invocation { public MonoBehaviour Owner; public string Method; public float At; }
		internal static readonly List<Invocation> s_invokes = new List<Invocation>();
		internal static void AddInvoke(MonoBehaviour owner, string method, float time)
		{
			s_invokes.Add(new Invocation { Owner = owner, Method = method, At = Time.time + time });
		}
		static void RunInvokes()
		{
			foreach (Invocation i in s_invokes.ToList())
			{
				if (i.Owner.m_destroyed) { s_invokes.Remove(i); continue; }
				if (i.At > Time.time || !s_invokes.Contains(i)) continue;
				s_invokes.Remove(i);
				MethodInfo m = FindMethod(i.Owner.GetType(), i.Method, 0);
				if (m == null) { Debug.LogError("Trying to Invoke method: " + i.Owner.GetType().Name + "." + i.Method + " couldn't be called."); continue; }
				try { m.Invoke(i.Owner, null); } catch (Exception e) { Report(e); }
			}
		}

		// Deferred Destroy.
		static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
		internal static void ScheduleDestroy(Object o, float t) { s_destroys.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }
	}
}
