using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    // Parts more than one scene holds.
    public static partial class Scenes
    {
        // Server addresses the scenes give their scripts (the same server as the code's fixed ones).
        const string Api = "https://www.playhub.example/api/";

        // The message panel prefab: root -> child 0 board -> 1 title, 2 message, 3 image, 4 Got it,
        // 5 Play, 6 Cancel, 7 Buy, 8 Load Game, 9 New Game. controller may be null (login scene).
        static GameObject MessagePanel(MessagePanelTextController controller)
        {
            GameObject root = Make.Object("Message Panel", null, "GamePanel");
            root.AddComponent<AudioSource>();
            CancelController cancel = root.AddComponent<CancelController>();
            cancel.panel = root;
            Transform board = Make.Object("Board", root.transform).transform;
            Make.Image("Frame", board);
            Make.Text("Title", board);
            Make.Text("Message", board);
            Make.Image("Picture", board);
            Make.Button("Got It", board, cancel.CancelMessage);
            Make.Button("Play", board);
            Make.Button("Cancel", board, cancel.CancelMessage);
            Make.Button("Buy", board, cancel.GoToPlayStore);
            Make.Button("Load Game", board, controller != null ? controller.LoadGame : null);
            Make.Button("New Game", board, controller != null ? controller.StartNewGame : null);
            // Play .. New Game start hidden: each script shows the buttons its message needs.
            for (int i = 5; i < 10; i++)
            {
                board.GetChild(i).gameObject.SetActive(false);
            }
            return Make.Prefab(root);
        }

        // An e-mail sign-in form (Login) beside an e-mail sign-up form (Database), as the login scene
        // and User Home's registration panel hold them.
        static void AccountForms(Transform parent, out Login login, out Database database)
        {
            login = parent.gameObject.AddComponent<Login>();
            database = parent.gameObject.AddComponent<Database>();
            EmailValidation validation = parent.gameObject.AddComponent<EmailValidation>();
            Set(login, "eValidity", validation);
            Set(database, "eValidity", validation);
            login.loginUrl = Api + "login.php";
            database.url = Api + "register.php";
            database.licenseUrl = "https://www.playhub.example/license.html";

            GameObject loginPanel = Make.Object("Login Panel", parent);
            login.loginEmailT = Field("Email", loginPanel.transform).textComponent;
            login.passField = Field("Password", loginPanel.transform);
            login.msgL = Make.Text("Login Message", loginPanel.transform);
            Make.Button("Sign In", loginPanel.transform, login.SignIn);
            Make.Button("Sign Up", loginPanel.transform, database.SignUp);
            Make.Button("Forgot Password", loginPanel.transform, database.ForgotPassword);

            GameObject signUpPanel = Make.Object("Sign Up Panel", parent);
            database.emailT = Field("New Email", signUpPanel.transform).textComponent;
            database.nameT = Field("New Name", signUpPanel.transform).textComponent;
            database.passField = Field("New Password", signUpPanel.transform);
            database.rePassField = Field("Retype Password", signUpPanel.transform);
            database.msgT = Make.Text("Sign Up Message", signUpPanel.transform);
            Make.Button("Submit", signUpPanel.transform, database.Submit);
            Make.Button("License Agreement", signUpPanel.transform, database.LicenseAgreement);
            signUpPanel.SetActive(false);
            database.loginPanel = loginPanel;
            database.signUpPanel = signUpPanel;
        }

        // An input field with the Text child that shows what is typed.
        static UnityEngine.UI.InputField Field(string name, Transform parent)
        {
            UnityEngine.UI.InputField field = Make.Object<UnityEngine.UI.InputField>(name, parent);
            field.textComponent = Make.Text("Text", field.transform);
            return field;
        }

        // Sets a [SerializeField] private field, as the Inspector does.
        static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(target, value);
        }
    }
}
