// Stand-in for UnityEngine.WWW: there is no network in this run, so every request is done at once and failed.
using System;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public WWW(string url)
        {
            error = "Cannot connect to destination host: no network (" + url + ")";
        }

        public string error { get; }
        public byte[] bytes => new byte[0];
        // As in Unity when nothing was downloaded: a small 8x8 placeholder texture, new on each call.
        public Texture2D texture => new Texture2D(8, 8);
        public override bool keepWaiting => false;

        public void Dispose() { }
    }
}
