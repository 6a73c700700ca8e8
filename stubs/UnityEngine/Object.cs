// A stand-in for Unity's engine, not Unity itself: objects, their components and the scripts'
// base class, with only the members that the game's scripts and its host call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;

		public static implicit operator bool (Object exists) {
			return exists != null && !exists.destroyed;
		}

		// Clones a GameObject with all its components, their field values copied, into the scene.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			var source = (GameObject)original;
			var copy = new GameObject (source.name + "(Clone)");
			copy.components.Clear ();
			foreach (var component in source.components)
				copy.Add (component.Copy ());
			copy.transform.position = position;
			return copy;
		}

		/// <summary>
		/// Takes effect at once here and drops the object's scripts from the frame loop; Unity
		/// waits until after the current Update loop.
		/// </summary>
		public static void Destroy (Object obj) {
			obj.destroyed = true;
			if (obj is GameObject go) {
				foreach (var component in go.components)
					component.destroyed = true;
				Engine.objects.Remove (go);
				Engine.scripts.RemoveAll (script => script.gameObject == go);
			}
		}
	}

	public sealed class GameObject : Object {
		public string name;
		internal readonly List<Component> components = new List<Component> ();
		readonly bool inScene;

		public GameObject (string name) : this (name, true) {
		}

		internal GameObject (string name, bool inScene) {
			this.name = name;
			this.inScene = inScene;
			if (inScene)
				Engine.objects.Add (this);
			AddComponent<Transform> ();
		}

		public Transform transform => (Transform)components [0];

		public T AddComponent<T> () where T : Component, new() {
			return (T)Add (new T ());
		}

		internal Component Add (Component component) {
			component.gameObject = this;
			components.Add (component);
			if (inScene && component is MonoBehaviour script)
				Engine.scripts.Add (script);
			return component;
		}

		public T GetComponent<T> () {
			foreach (var component in components)
				if (component is T found)
					return found;
			return default;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}

		internal virtual Component Copy () {
			return (Component)MemberwiseClone ();
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		List<Transform> children = new List<Transform> ();

		/// <summary>
		/// Only adds this to the parent's child list: unlike Unity there is no getter, no removal
		/// from an old parent, and moving a parent doesn't move its children.
		/// </summary>
		public Transform parent {
			set { value.children.Add (this); }
		}

		public Transform GetChild (int index) {
			return children [index];
		}

		internal override Component Copy () {
			var copy = (Transform)base.Copy ();
			copy.children = new List<Transform> ();
			return copy;
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public void StartCoroutine (IEnumerator routine) {
			Engine.Resume (this, routine);
		}
	}

	public class Camera : Component {
	}

	public class Renderer : Component {
		Material[] shared = new Material[0];
		bool own;

		// The renderer's own copies of its materials, so that a change colours this renderer only.
		public Material[] materials {
			get {
				if (!own) {
					shared = Array.ConvertAll (shared, material => material.Copy ());
					own = true;
				}
				return shared;
			}
			set {
				shared = value;
				own = false;
			}
		}

		internal override Component Copy () {
			var copy = (Renderer)base.Copy ();
			copy.own = false;
			return copy;
		}
	}

	public class Material {
		public Color color = Color.white;

		internal Material Copy () {
			return (Material)MemberwiseClone ();
		}
	}
}
