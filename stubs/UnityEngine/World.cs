// A plain stand-in for the Unity engine, written from the scripts' calls: the engine's loop, not
// engine API. One call to Frame runs one frame of 0.02 s with the keys pressed on it.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public static class World {
        const float Gravity = 9.81f;
        internal static readonly List<Component> components = new List<Component>();
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        // Empties the world and sets the clock back to 0.
        public static void Reset(){
            components.Clear();
            touching.Clear();
            Time.time = 0f;
            Time.deltaTime = 0.02f;
        }

        /// <summary>
        /// Time advances; each behaviour gets Start before its first Update; then the physics
        /// step; then Update on each behaviour of an active object, in the order they were added.
        /// The keys are down during this frame only.
        /// </summary>
        public static void Frame(params KeyCode[] keys){
            Input.down = keys;
            Time.time += Time.deltaTime;
            foreach(MonoBehaviour b in Live<MonoBehaviour>().Where(b => !b.started)){
                b.started = true;
                Send(b, "Start");
            }
            Step();
            foreach(MonoBehaviour b in Live<MonoBehaviour>()){
                if(components.Contains(b)){
                    Send(b, "Update");
                }
            }
            Input.down = new KeyCode[0];
        }

        /// <summary>
        /// Each body falls while useGravity is on and moves by its velocity. One whose own
        /// BoxCollider overlaps a solid one (touching edges count) is set on top of it. Each overlap
        /// gives OnTriggerEnter or OnCollisionEnter, Stay each frame, and Exit when it ends.
        /// </summary>
        static void Step(){
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            foreach(Rigidbody body in Live<Rigidbody>()){
                if(body.useGravity){
                    body.velocity.y -= Gravity * Time.deltaTime;
                }
                body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
                BoxCollider own = body.GetComponent<BoxCollider>();
                if(own == null){
                    continue;
                }
                foreach(BoxCollider other in Live<BoxCollider>()){
                    if(other.gameObject == body.gameObject || !Overlaps(own, other)){
                        continue;
                    }
                    if(!other.isTrigger){
                        Vector3 p = body.transform.position;
                        body.transform.position = new Vector3(p.x, other.transform.position.y + (other.size.y + own.size.y) / 2f, p.z);
                        if(body.velocity.y < 0f){
                            body.velocity.y = 0f;
                        }
                    }
                    now.Add((own, other));
                }
            }
            foreach((BoxCollider own, BoxCollider other) in touching.Where(pair => !now.Contains(pair))){
                Contact(own, other, "Exit");
            }
            foreach((BoxCollider own, BoxCollider other) in now){
                if(!touching.Contains((own, other))){
                    Contact(own, other, "Enter");
                }
                Contact(own, other, "Stay");
            }
            touching = now;
        }

        static bool Overlaps(BoxCollider a, BoxCollider b){
            Vector3 d = a.transform.position - b.transform.position;
            return System.Math.Abs(d.x) <= (a.size.x + b.size.x) / 2f
                && System.Math.Abs(d.y) <= (a.size.y + b.size.y) / 2f
                && System.Math.Abs(d.z) <= (a.size.z + b.size.z) / 2f;
        }

        static List<T> Live<T>() where T : Component {
            return components.OfType<T>().Where(c => c.gameObject.activeSelf).ToList();
        }

        static void Contact(BoxCollider own, BoxCollider other, string phase){
            SendAll(own.gameObject, (other.isTrigger ? "OnTrigger" : "OnCollision") + phase, other.isTrigger ? other : new Collision { collider = other });
        }

        static void SendAll(GameObject target, string method, object arg){
            foreach(MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList()){
                Send(b, method, arg);
            }
        }

        // Like the engine, calls a behaviour's message method by name, private ones included.
        internal static void Send(Component target, string method, params object[] args){
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}
