using System;
using System.Collections.Generic;

/// <summary>
/// The loading screen between the login and the main screen: shows the PreloaderWindow while the
/// login steps run, fetches the initial data once the login has succeeded, hands it to the model
/// and opens the main screen.
/// </summary>
public class PreloaderSystem : AGameSystem
{
    public enum Step
    {
        Logging,
        AfterLogin
    }

    public static event Action OnGotInitialData;

    public readonly Steps DoneSteps = new Steps();

    /// <summary>
    /// The login steps done so far. The first step opens the loading screen, unless the player is
    /// already in the game: a late login (LoginSystem.LateLogIn) shows it once it has succeeded.
    /// </summary>
    public class Steps
    {
        private readonly List<Step> done = new List<Step>();

        public void Clear()
        {
            done.Clear();
        }

        public void AddStep(Step step)
        {
            done.Add(step);
            if (_.SessionId == null && _.WindowsManager.GetWindow<PreloaderWindow>() == null)
            {
                _.WindowsManager.OpenWindow<PreloaderWindow>(true);
            }
        }

        public bool Contains(Step step)
        {
            return done.Contains(step);
        }
    }

    private void Awake()
    {
        LoginSystem._OnLoginSuccess += onLoginSuccess;
    }

    private void OnDestroy()
    {
        LoginSystem._OnLoginSuccess -= onLoginSuccess;
    }

    private void onLoginSuccess()
    {
        _.Endpoints.Send<InitialDataDTO>(BRARIMEX.MessageType.GET_INITIAL_DATA);
    }

    /// <summary>
    /// The dispatcher calls the systems in the order of their names: the initial data is set before
    /// the later ones hear of it, because the main screen and the systems read it through the model
    /// as they start; the main screen opens first, as it hears of the initial data too (the
    /// championship's ribbon), so that a window that a later system opens (the tutorial) lies over it.
    /// </summary>
    [SubscribeTo(typeof(InitialDataDTO))]
    public void onInitialData(BRARIMEX.MessageType mt, InitialDataDTO initialData, JS.Data json, object data)
    {
        _.InitialData = initialData;
        _.Model.FisheryModel.SetFisheries(initialData.fisheries);
        _.WindowsManager.OpenWindow<MainScreenWindow>(true);
        if (OnGotInitialData != null)
        {
            OnGotInitialData();
        }
        _.WindowsManager.CloseWindow<PreloaderWindow>();
        _.WindowsManager.CloseWindow<LoginMainWindow>();
    }
}
