// Stand-in for the Unity engine (UnityEngine): Resources.Load placeholders and WWW reading local files.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance)
        {
            var o = (Object)Activator.CreateInstance(systemTypeInstance, true);
            o.name = path.Substring(path.LastIndexOf('/') + 1);
            return o;
        }
    }

    // A yielded WWW resumes the coroutine on the next frame; the file is read at once.
    public class WWW : YieldInstruction
    {
        public readonly byte[] bytes = new byte[0];

        public WWW(string url)
        {
            string path = null;
            if (url.StartsWith("jar:file://")) {
                string rest = url.Substring("jar:file://".Length);
                int bang = rest.IndexOf("!/");
                path = bang < 0 ? rest : Path.Combine(rest.Substring(0, bang), rest.Substring(bang + 2));
            } else if (url.StartsWith("file://")) {
                path = url.Substring("file://".Length);
            }
            if (path != null && File.Exists(path)) bytes = File.ReadAllBytes(path);
        }
    }
}
