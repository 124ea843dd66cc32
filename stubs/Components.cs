// Stand-in for the Unity engine's components: camera, sound, rigid bodies, wheels, colliders,
// renderers and the UI widgets. Plain data holders: nothing is drawn, heard or simulated.
namespace UnityEngine {
	public class Camera : Behaviour {
		public float aspect = 16f / 9f;
		public float fieldOfView = 60f;
		public int pixelHeight = 1080;

		/// <summary>The first enabled camera on an object tagged MainCamera.</summary>
		public static Camera main {
			get {
				foreach (Camera c in FindObjectsOfType<Camera>()) {
					if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		/// <summary>A pinhole projection: pixels from the bottom left, z the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float f = pixelHeight / 2f / Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2) * Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2);
			float z = p.z == 0 ? 1e-5f : p.z;
			return new Vector3(pixelHeight * aspect / 2 + p.x / z * f, pixelHeight / 2f + p.y / z * f, p.z);
		}
	}

	public class AudioListener : Behaviour {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public float pitch = 1f;
		public bool isPlaying;

		public void Play() {
			isPlaying = true;
		}

		public void Stop() {
			isPlaying = false;
		}
	}

	public class Animator : Behaviour {
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component {
		public float mass = 1f;
		public Vector3 velocity;
		public Vector3 centerOfMass;

		/// <summary>An impulse changes the velocity by force / mass at once; the other modes as over one fixed step.</summary>
		public void AddForce(Vector3 force, ForceMode mode) {
			Vector3 change = mode == ForceMode.Impulse || mode == ForceMode.Force ? force / mass : force;
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration) change = change * Time.fixedDeltaTime;
			velocity = velocity + change;
		}
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;

		public virtual Bounds bounds {
			get { return new Bounds(transform.position, transform.lossyScale); }
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds {
			get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); }
		}
	}

	public class Collision {
		public GameObject gameObject;

		public Collision(GameObject other) {
			gameObject = other;
		}
	}

	public struct JointSpring {
		public float spring;
		public float damper;
	}

	public struct WheelFrictionCurve {
		public float extremumSlip;
		public float extremumValue;
		public float asymptoteSlip;
		public float asymptoteValue;
		public float stiffness;
	}

	public struct WheelHit {
		public Vector3 point;
	}

	/// <summary>A wheel with no ground under it: it is never grounded and never turns.</summary>
	public class WheelCollider : Collider {
		public float radius;
		public float mass;
		public float wheelDampingRate;
		public float suspensionDistance;
		public float forceAppPointDistance;
		public JointSpring suspensionSpring;
		public WheelFrictionCurve forwardFriction;
		public float motorTorque;
		public float brakeTorque;
		public float rpm;
		public bool isGrounded;

		public bool GetGroundHit(out WheelHit hit) {
			hit = new WheelHit();
			return isGrounded;
		}
	}

	public class Renderer : Component {
		public Material material = new Material();

		public Bounds bounds {
			get { return new Bounds(transform.position, transform.lossyScale); }
		}
	}

	public class MeshRenderer : Renderer {
	}

	public class SkinnedMeshRenderer : Renderer {
	}

	public class TrailRenderer : Renderer {
		public float startWidth;
		public float endWidth;
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = string.Empty;
		public Color color = Color.white;
	}

	public class Image : Behaviour {
		public Sprite sprite;
		public Color color = Color.white;
		public float fillAmount = 1f;
	}

	public class Button : Behaviour {
		public bool interactable = true;
	}
}
