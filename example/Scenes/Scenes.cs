using UnityEngine;

namespace Example
{
    // The scenes the code loads, built in code: build index 0 the login scene, 1 "User Home".
    public static partial class Scenes
    {
        public static void Register()
        {
            EngineHost.RegisterScene(0, "Login", Login);
            EngineHost.RegisterScene(1, "User Home", UserHome);
            EngineHost.RegisterScene(2, "main", Main);
            EngineHost.RegisterScene(3, "mainGameOnline", MainGameOnline);
            EngineHost.RegisterScene(4, "Online Menu", OnlineMenuScene);
            EngineHost.RegisterScene(5, "Game", Game);
        }
    }
}
