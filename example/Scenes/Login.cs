/*
 * Builds the login scene in code. The service objects for storage, internet checks and each
 * sign-in route sit at the scene root. A canvas then holds the account forms, a guest entry,
 * Facebook logged-in and logged-out panels, a Google button, lock images and a loading panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        // Build index 0: the login scene.
        static void Login()
        {
            // These service objects get no parent, so they sit at the scene root rather than under
            // the canvas. fbLogin is kept because the Facebook buttons below call it.
            Make.Object<NativeStorageManager>("NativeStorageManager");
            Make.Object<InternetChecker>("InternetChecker");
            FBLogin fbLogin = Make.Object<FBLogin>("FBLogin");
            Make.Object<EmailAutoLogin>("EmailAutoLogin");
            Make.Object<GoogleLogin>("GoogleLogin");

            Transform canvas = Make.Object("Canvas").transform;
            Transform content = Make.Object("Content", canvas).transform;

            Login login;
            Database database;
            // AccountForms builds its forms under the "Accounts" object and hands back the Login
            // and Database it made through out parameters.
            AccountForms(Make.Object("Accounts", canvas).transform, out login, out database);

            SceneLoader loader = Make.Object<SceneLoader>("SceneLoader", canvas);
            // Guest skips sign-in: the button only asks the SceneLoader to load "User Home".
            Make.Button("Guest", canvas, () => loader.LoadScene("User Home"));

            FBholder holder = Make.Object<FBholder>("FBholder", canvas);
            holder.UINotLogin = Make.Object("FB Not Logged In", canvas);
            Make.Button("Facebook Login", holder.UINotLogin.transform, fbLogin.FBUserLogin);
            holder.UILogin = Make.Object("FB Logged In", canvas);
            holder.FBProfilePic = Make.Image("FB Picture", holder.UILogin.transform).gameObject;
            holder.FBProfileName = Make.Text("FB Name", holder.UILogin.transform).gameObject;
            // Logout calls FBLogin first and then FBholder, each with its own FBUserLogout.
            Make.Button("Facebook Logout", holder.UILogin.transform, () => { fbLogin.FBUserLogout(); holder.FBUserLogout(); });
            // The logged-in panel starts hidden, so the scene opens showing only the Facebook
            // Login button.
            holder.UILogin.SetActive(false);

            GoogleLoginTemporary google = Make.Object<GoogleLoginTemporary>("GoogleLoginTemporary", canvas);
            google.contentPanel = content;
            google.maintainanceImage = Make.Sprite("maintenance");
            // MessagePanel is called with a null parent.
            google.messagePanel = MessagePanel(null);
            Make.Button("Google Login", canvas, google.ShowMessage);

            LockController locks = Make.Object<LockController>("LockController", canvas);
            locks.fbLock = Make.Image("FB Lock", canvas, "lock").gameObject;
            locks.emailLock = Make.Image("Email Lock", canvas, "lock").gameObject;

            GameLoader gameLoader = Make.Object<GameLoader>("GameLoader", canvas);
            gameLoader.loadingPanel = Make.Object("Loading Panel", canvas);
            gameLoader.loader = Make.Image("Loader", gameLoader.loadingPanel.transform, "loader");
            gameLoader.loadingText = Make.Text("Loading Text", gameLoader.loadingPanel.transform);
        }
    }
}
