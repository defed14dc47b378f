// Stand-in for CoreAudioApi, the wrapper of the Windows Core Audio device API (sound devices).
// There is no sound device here: each default endpoint (data flow and role) is one device kept for
// the life of the process, whose volume keeps the mute state it is given.
using System.Collections.Generic;

namespace CoreAudioApi
{
    public enum EDataFlow { eRender, eCapture, eAll }

    public enum ERole { eConsole, eMultimedia, eCommunications }

    public class MMDeviceEnumerator
    {
        private static readonly Dictionary<string, MMDevice> Devices = new Dictionary<string, MMDevice>();

        public MMDevice GetDefaultAudioEndpoint(EDataFlow dataFlow, ERole role)
        {
            lock (Devices)
            {
                MMDevice device;
                if (!Devices.TryGetValue(dataFlow + "/" + role, out device))
                    Devices.Add(dataFlow + "/" + role, device = new MMDevice());
                return device;
            }
        }
    }

    public class MMDevice
    {
        private readonly AudioEndpointVolume _volume = new AudioEndpointVolume();

        public AudioEndpointVolume AudioEndpointVolume
        {
            get { return _volume; }
        }
    }

    public class AudioEndpointVolume
    {
        public bool Mute { get; set; }
    }
}
