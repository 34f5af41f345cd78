/*
 * Standalone login form. It sends the two input fields as login and password to LoginSystem and
 * disables the login button right away. While enabled it follows the login start and finish events
 * to toggle the login and back buttons. A finished login also calls onBackClick, which leaves the
 * form.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginPortal : WindowComponent
{
    public RectTransform topBtn;
    public InputField input;
    public InputField input2;

    private void Awake()
    {
        if (_.WindowsManager.IsTallScreen)
        {
            // On tall screens the top button is moved 30 units down, once at Awake.
            this.topBtn.anchoredPosition += new Vector2(0f, -30f);
        }
    }

    public void onLoginStandaloneClick()
    {
        string login = this.input.text;
        string password = this.input2.text;
        // The button is disabled before the request, so a double tap cannot send two logins before
        // the start event arrives.
        this.GetElementByName<Button>("btnLogin", false).interactable = false;
        _.GetSystem<LoginSystem>().LogIn(LoginSystem.StandalonePlatform.setLoginData(login, password));
    }

    private void OnEnable()
    {
        LoginSystem._OnLoginStarted += new LoginSystem.OnLoginStarted(this.BlockButtons);
        LoginSystem._OnLoginFinished += new LoginSystem.OnLoginFinished(this.UnblockButtons);
    }

    private void OnDisable()
    {
        LoginSystem._OnLoginStarted -= new LoginSystem.OnLoginStarted(this.BlockButtons);
        LoginSystem._OnLoginFinished -= new LoginSystem.OnLoginFinished(this.UnblockButtons);
    }

    private void BlockButtons()
    {
        this.GetElementByName<Button>("btnLogin", false).interactable = false;
        this.GetElementByName<Button>("btnBack", false).interactable = false;
    }

    public void UnblockButtons()
    {
        this.GetElementByName<Button>("btnLogin", false).interactable = true;
        this.GetElementByName<Button>("btnBack", false).interactable = true;
        // Leaving the form here happens on every finished login, whether or not it succeeded.
        this.onBackClick();
    }
}
