using UnityEngine;

namespace Example
{
    /// <summary>The scenes of the build settings, by the names the code loads them with.</summary>
    static class Scenes
    {
        public static void RegisterAll()
        {
            EngineHost.RegisterScene("intro", IntroScene.Build);
            EngineHost.RegisterScene("UnityARKitSceneSafeReworked", SafeScene.Build);
            EngineHost.RegisterScene("AndroidSafe", SafeScene.BuildAndroid);
            EngineHost.RegisterScene("Drones", DronesScene.Build);
            EngineHost.RegisterScene("Calrora", CalroraScene.Build);
        }
    }
}
