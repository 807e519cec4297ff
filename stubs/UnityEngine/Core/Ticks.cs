// Stand-in for the Unity engine: the per-frame hooks of the other engine parts. The frame loop
// calls WorldTick.Frame(dt) (animators, agents, physics triggers, audio) and UiTick.Frame(dt)
// after the Update pass; UiTick is looked up once, as the UI part need not have one.
using System;
using System.Reflection;

namespace UnityEngine
{
    internal static class Ticks
    {
        private static bool s_bound;
        private static MethodInfo s_ui;

        internal static void Frame(float dt)
        {
            try
            {
                WorldTick.Frame(dt);
            }
            catch (Exception e)
            {
                World.Report(e);
            }
            if (!s_bound)
            {
                s_bound = true;
                foreach (Type t in typeof(Ticks).Assembly.GetTypes())
                {
                    if (t.Name == "UiTick" && t.Namespace != null && t.Namespace.StartsWith("UnityEngine"))
                    {
                        s_ui = t.GetMethod("Frame", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { typeof(float) }, null);
                    }
                }
            }
            if (s_ui != null)
            {
                try
                {
                    s_ui.Invoke(null, new object[] { dt });
                }
                catch (Exception e)
                {
                    World.Report(e);
                }
            }
        }
    }
}
