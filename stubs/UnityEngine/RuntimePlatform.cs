// Stand-in for UnityEngine's RuntimePlatform: the players a build can run on (LinuxPlayer unless the host sets another).
namespace UnityEngine {
    public enum RuntimePlatform {
        IPhonePlayer = 8,
        LinuxPlayer = 13
    }
}
