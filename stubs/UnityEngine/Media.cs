// Stand-in for Unity's sound, animation and particles (UnityEngine): no device plays or draws
// here; clips, animators and particle systems keep the state that the code sets and reads, and
// an animator walks the states of its controller on game time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public class AudioClip : Object {
		public float length;

		// A clip that plays nothing, as long as a WAV file's data says.
		internal static AudioClip FromFile(string file) {
			var clip = new AudioClip();
			var bytes = File.ReadAllBytes(file);
			if (bytes.Length > 44 && bytes[0] == 'R' && bytes[8] == 'W') {
				int byteRate = BitConverter.ToInt32(bytes, 28);
				if (byteRate > 0) clip.length = (bytes.Length - 44) / (float)byteRate;
			}
			return clip;
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		float startedAt = -1f;

		public bool isPlaying { get { return startedAt >= 0f && clip != null && (loop || Time.time - startedAt < clip.length); } }
		public void Play() { startedAt = Time.time; }
		public void Stop() { startedAt = -1f; }
	}

	// The states of an animator and the parameters that move it from one to the next; the host
	// builds it as the editor's animator window would.
	public class RuntimeAnimatorController : Object {
		internal class State { internal string name, tag, message; internal float length; }
		internal class Transition { internal string from, to, parameter; }
		internal readonly List<State> states = new List<State>();
		internal readonly List<Transition> transitions = new List<Transition>();

		public void AddState(string name, string tag, float length) { states.Add(new State { name = name, tag = tag, length = length }); }
		// The animation event: the message sent to the object's scripts when the state has played.
		public void AddEvent(string state, string message) { states.First(s => s.name == state).message = message; }
		// From any state when from is null; on the end of the state when parameter is null.
		public void AddTransition(string from, string to, string parameter) { transitions.Add(new Transition { from = from, to = to, parameter = parameter }); }
	}

	public struct AnimatorStateInfo {
		internal string name, tag;
		public float length;
		public bool IsName(string name) { return this.name == name; }
		public bool IsTag(string tag) { return this.tag == tag; }
	}

	public class AnimationClip : Object {
		public float length;
	}

	public struct AnimationInfo {
		public AnimationClip clip;
	}

	public class Animator : Behaviour {
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly HashSet<string> triggers = new HashSet<string>();
		RuntimeAnimatorController.State state;
		float stateTime;

		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool value; return bools.TryGetValue(name, out value) && value; }
		public void SetTrigger(string name) { triggers.Add(name); }

		RuntimeAnimatorController.State Current {
			get {
				if (state == null && runtimeAnimatorController != null) state = runtimeAnimatorController.states.FirstOrDefault();
				return state;
			}
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
			var s = Current;
			if (s == null) return new AnimatorStateInfo();
			return new AnimatorStateInfo { name = s.name, tag = s.tag, length = s.length };
		}

		public AnimationInfo[] GetCurrentAnimationClipState(int layerIndex) {
			var s = Current;
			return new[] { new AnimationInfo { clip = new AnimationClip { name = s == null ? "" : s.name, length = s == null ? 0f : s.length } } };
		}

		internal override void EngineUpdate() {
			var s = Current;
			if (s == null) return;
			bool playing = stateTime < s.length;
			stateTime += Time.deltaTime * speed;
			if (playing && stateTime >= s.length && s.message != null)
				foreach (var mb in gameObject.GetComponents<MonoBehaviour>()) PlayerLoop.Send(mb, s.message);
			foreach (var t in runtimeAnimatorController.transitions) {
				if ((t.from != null && t.from != s.name) || t.to == s.name) continue;
				bool go = t.parameter == null ? stateTime >= s.length : GetBool(t.parameter) || triggers.Remove(t.parameter);
				if (!go) continue;
				state = runtimeAnimatorController.states.First(x => x.name == t.to);
				stateTime = 0f;
				break;
			}
		}
	}

	public class ParticleSystem : Component {
		public struct Particle {
			public Vector3 position;
			public Vector3 velocity;
			public float lifetime;
			public float startLifetime;
		}

		public bool enableEmission = true;
		bool playing;
		Particle[] particles = new Particle[0];

		public bool isPlaying { get { return playing; } }
		public int particleCount { get { return particles.Length; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public int GetParticles(Particle[] into) {
			int n = Math.Min(into.Length, particles.Length);
			Array.Copy(particles, into, n);
			return n;
		}
		public void SetParticles(Particle[] from, int size) {
			particles = from.Take(size).ToArray();
		}
	}

	public class ParticleEmitter : Component {
		public bool enabled = true;
		public void ClearParticles() { }
	}
}
