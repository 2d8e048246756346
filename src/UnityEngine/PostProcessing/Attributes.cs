/*
 * Declares four property attributes that only hold data. GetSetAttribute keeps a name and a
 * settable dirty flag, MinAttribute a float minimum, and TrackballAttribute a method name.
 * TrackballGroupAttribute holds nothing.
 */
using UnityEngine;

namespace UnityEngine.PostProcessing {
public sealed class GetSetAttribute : PropertyAttribute {
        public readonly string name;
        public bool dirty;
        
        public GetSetAttribute(string name) {
            this.name = name;
        }
    }
public sealed class MinAttribute : PropertyAttribute {
        public readonly float min;
        
        public MinAttribute(float min) {
            this.min = min;
        }
    }
public sealed class TrackballAttribute : PropertyAttribute {
        public readonly string method;
        
        public TrackballAttribute(string method) {
            this.method = method;
        }
    }
public sealed class TrackballGroupAttribute : PropertyAttribute {
        public TrackballGroupAttribute() {}
    }
}
