/*
 * Runs the name-entry dialog. It starts with a generated name, focuses the field when shown and
 * destroys itself when hidden. Continue ignores names under 4 characters; otherwise it saves the
 * name and the entered flag, signs in when online, and closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_InputName : MonoUIMenu
{
    public InputField inputField;
    public Text txt_caption;

    void Start()
    {
        inputField.text = MyUtils.GenerateRandomPLayerName();
    }

    public override void Show(bool b)
    {
        // Repeated calls with the current state do nothing.
        if (isShow != b)
        {
            if (b)
            {
                gameObject.SetActive(true);
                inputField.Select();
                inputField.ActivateInputField();
            }
            else
            {
                SelfDestroy();
            }
            isShow = b;
        }
    }

    public void OnClick_continue()
    {
        if (inputField.text == string.Empty || inputField.text.Length < 4)
        {
            return;
        }

        GameData.userData.displayName = inputField.text;
        GameData.userData.isInputName = true;
        GameData.Save();

        if (MyUtils.CheckInternet())
        {
            SingletonPersistent<GameSparksManager>.Instance.Authentication();
        }

        Show(false);
    }
}
