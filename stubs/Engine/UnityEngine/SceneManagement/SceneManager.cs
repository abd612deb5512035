// Stands in for the Unity engine: SceneManagement.SceneManager. Scenes are not written: a scene's root
// objects come from the builder the host registers (EngineHost.RegisterScene). Loads are applied at the
// start of the next frame; single loads destroy the roots of the loaded scenes, additive ones keep them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public static class SceneManager
	{
		internal sealed class SceneData { public int handle; public string name; public int buildIndex = -1; public bool loaded = true; public readonly List<GameObject> roots = new List<GameObject>(); }
		sealed class PendingLoad { public string name; public LoadSceneMode mode; public AsyncOperation op; }

		internal static readonly Dictionary<int, SceneData> s_all = new Dictionary<int, SceneData>();
		static readonly List<SceneData> s_loaded = new List<SceneData>();
		static readonly List<PendingLoad> s_pending = new List<PendingLoad>();
		static SceneData s_active, s_building, s_dontDestroy;
		static int s_nextHandle;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static int sceneCount { get { return s_loaded.Count; } }
		public static Scene GetActiveScene() { return Wrap(Active()); }
		public static bool SetActiveScene(Scene scene)
		{
			SceneData d = scene.Data;
			if (d == null || !d.loaded) return false;
			s_active = d;
			return true;
		}
		public static Scene GetSceneAt(int index) { return Wrap(s_loaded[index]); }
		public static Scene GetSceneByName(string name) { return Wrap(s_loaded.FirstOrDefault(d => d.name == name)); }

		public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadSceneAsync(sceneBuildIndex, mode); }
		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadSceneAsync(sceneName, mode); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
		{
			string name = EngineHost.SceneName(sceneBuildIndex);
			if (name == null) { Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded: it is not in the build list"); return null; }
			return LoadSceneAsync(name, mode);
		}
		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			if (!EngineHost.HasScene(sceneName)) { Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: no builder is registered for it"); return null; }
			var p = new PendingLoad { name = sceneName, mode = mode, op = new AsyncOperation() };
			s_pending.Add(p);
			return p.op;
		}

		// Unloads at once (the old synchronous form).
		public static bool UnloadScene(string sceneName) { return Unload(s_loaded.FirstOrDefault(d => d.name == sceneName)); }
		public static bool UnloadScene(Scene scene) { return Unload(scene.Data); }

		static Scene Wrap(SceneData d) { return new Scene { m_handle = d != null ? d.handle : 0 }; }
		static SceneData NewScene(string name)
		{
			var d = new SceneData { handle = ++s_nextHandle, name = name, buildIndex = EngineHost.BuildIndex(name) };
			s_all[d.handle] = d;
			return d;
		}
		static SceneData Active()
		{
			// Unity's GetActiveScene only reads, but here, with no scene loaded (as after Reset or
			// after the last scene is unloaded), it makes an "Untitled" scene and adds it to the
			// loaded list. So sceneCount goes from 0 to 1 just from this call, and AddRoot sends
			// an object made outside any load into that scene too.
			if (s_active == null || !s_active.loaded) { s_active = s_loaded.FirstOrDefault(); }
			if (s_active == null) { s_active = NewScene("Untitled"); s_loaded.Add(s_active); }
			return s_active;
		}
		static bool Unload(SceneData d)
		{
			if (d == null || !d.loaded) return false;
			foreach (GameObject root in d.roots.ToList()) root.DestroyNow();
			d.loaded = false;
			s_loaded.Remove(d);
			if (s_active == d) s_active = s_loaded.FirstOrDefault();
			return true;
		}

		// Root bookkeeping for GameObject/Transform.
		// The newest scene first: while a scene loads additively beside another, a lookup by name finds its own objects.
		internal static IEnumerable<GameObject> AllRoots()
		{
			IEnumerable<SceneData> scenes = s_dontDestroy != null ? s_loaded.AsEnumerable().Reverse().Concat(new[] { s_dontDestroy }) : s_loaded.AsEnumerable().Reverse();
			return scenes.SelectMany(d => d.roots).ToList();
		}
		internal static void AddRoot(GameObject go)
		{
			SceneData d = go.m_scene.Data;
			if (d == null || !d.loaded) d = s_building ?? Active();
			go.m_scene = Wrap(d);
			if (!d.roots.Contains(go)) d.roots.Add(go);
		}
		internal static void RemoveRoot(GameObject go) { SceneData d = go.m_scene.Data; if (d != null) d.roots.Remove(go); }
		internal static void MoveToDontDestroy(GameObject go)
		{
			if (s_dontDestroy == null) s_dontDestroy = NewScene("DontDestroyOnLoad");
			RemoveRoot(go);
			go.m_scene = Wrap(s_dontDestroy);
			s_dontDestroy.roots.Add(go);
		}

		// Applies the loads asked for since the last frame (called by the player loop).
		internal static void ProcessLoads()
		{
			List<PendingLoad> loads = s_pending.ToList();
			s_pending.Clear();
			foreach (PendingLoad p in loads)
			{
				if (p.mode == LoadSceneMode.Single) foreach (SceneData d in s_loaded.ToList()) Unload(d);
				SceneData scene = NewScene(p.name);
				s_loaded.Add(scene);
				if (p.mode == LoadSceneMode.Single || s_active == null) s_active = scene;
				s_building = scene;
				EngineHost.s_deferActivation = true;
				try { EngineHost.BuildScene(p.name); }
				catch (Exception e) { EngineHost.Report(e); }
				finally { s_building = null; EngineHost.s_deferActivation = false; }
				foreach (GameObject root in scene.roots.ToList()) root.ActivateTree();
				p.op.m_done = true;
				if (sceneLoaded != null) sceneLoaded(Wrap(scene), p.mode);
			}
		}
		internal static void Reset()
		{
			foreach (SceneData d in s_loaded.ToList()) Unload(d);
			if (s_dontDestroy != null) foreach (GameObject root in s_dontDestroy.roots.ToList()) root.DestroyNow();
			s_pending.Clear(); s_all.Clear(); s_active = s_dontDestroy = null; sceneLoaded = null;
		}
	}
}
