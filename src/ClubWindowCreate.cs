/*
 * Form for creating or editing a club: name, description, symbol, membership type and minimum
 * level. fillWithData takes an OpenType, either Create or Edit, which supplies the starting values
 * and decides which inputs and buttons are enabled. The length hints and slider limits come from a
 * fixed settings table inside fillWithData. The create and save buttons send the form values to
 * the server and, on success, replace the profile's club data with a fresh record that marks the
 * player as leader. The delete button asks for confirmation and clears the club data when the
 * server reports success. The symbol chooser sets chosenSymbol, which also updates the preview
 * image.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ClubWindowCreate : WindowElement
{
    /// <summary>
    /// Backing field read directly by getValuesFromPage. fillWithData always sets a symbol, and
    /// reading its id before any symbol is set would throw.
    /// </summary>
    private ClubSymbolDTO _chosenSymbol;

    public ClubWindowCreate()
    {
    }

    /// <summary>
    /// Setting the symbol also loads its texture into clubSymbolImage, so the preview follows every
    /// assignment made through this property.
    /// </summary>
    private ClubSymbolDTO chosenSymbol
    {
        get { return _chosenSymbol; }
        set
        {
            _chosenSymbol = value;
            @_.TextureManager.SetTexture(this.GetElementByName("clubSymbolImage"), value.url);
        }
    }

    private ClubWindowCreate.OpenType pageAction;

    public void fillWithData(OpenType pageAction)
    {
        // Fixed limits used below: a name of 3 to 25 characters, a description of 3 to 120, a
        // minimum level slider up to 340, and a member limit of 50. They fill hint texts, the
        // slider range and the members label.
        var settings = new[]
        {
            new ClubSettingDTO {id = "name_min_length", value = 3},
            new ClubSettingDTO {id = "name_max_length", value = 25},
            new ClubSettingDTO {id = "description_min_length", value = 3},
            new ClubSettingDTO {id = "description_max_length", value = 120},
            new ClubSettingDTO {id = "levels", value = 340},
            new ClubSettingDTO {id = "members_limits", value = 50}
        };

        this.pageAction = pageAction;
        // The hint texts carry {min} and {max} placeholders; the name hint, for example, gets 3
        // and 25. The replacement works on the current text, so a second call finds no
        // placeholders left to fill.
        var tmp = this.GetElementByName<Text>("whenEmptyText").text;
        this.GetElementByName<Text>("whenEmptyText").text =
            tmp.Replace("{min}", settings.First(t => t.id == "name_min_length").value.ToString())
                .Replace("{max}", settings.First(t => t.id == "name_max_length").value.ToString());
        tmp = this.GetElementByName<Text>("emptyText").text;
        this.GetElementByName<Text>("emptyText").text =
            tmp.Replace("{min}", settings.First(t => t.id == "description_min_length").value.ToString())
                .Replace("{max}", settings.First(t => t.id == "description_max_length").value.ToString());
        // Assigning through the property also shows the symbol image.
        chosenSymbol = pageAction.getSymbol();
        this.GetElementByName<InputField>("namePanelInputField").interactable =
            pageAction.isClubNameInputFieldEnabled();
        this.GetElementByName<InputField>("namePanelInputField").text = pageAction.getStartingNameOfClub();
        this.GetElementByName<InputField>("nameDescriptionInputField").text =
            pageAction.getStartingDescriptionOfClub();

        // The range is set before the value, so Unity clamps the starting level into 1 to 340
        // rather than into the slider's previous range.
        this.GetElementByName<Slider>("clubMinLevelSlider").wholeNumbers = true;
        this.GetElementByName<Slider>("clubMinLevelSlider").minValue = 1;
        this.GetElementByName<Slider>("clubMinLevelSlider").maxValue =
            settings.First(t => t.id == "levels").value;
        this.GetElementByName<Slider>("clubMinLevelSlider").value = pageAction.getMinLevelSliderValue();
        var membersLimit = settings.First(t => t.id == "members_limits").value;
        this.GetElementByName<Text>("availableMembersValueText").text = membersLimit.ToString();
        // fromString throws for any type other than open, private or closed.
        this.GetElementByName<Slider>("clubTypeSlider").value =
            ClubWindowMembershipSlider.fromString(pageAction.getClubTypeSliderValue());
        GetElementByName("createButton").SetActive(pageAction.isCreateButtonEnabled());
        GetElementByName("deleteButton").SetActive(pageAction.isDeleteButtonEnabled());
        GetElementByName("saveButton").SetActive(pageAction.isSaveButtonEnabled());
        GetComponent<SoftMaskDependingOnTallScreen>().Run();
    }

    /// <summary>
    /// After a drag, the level is snapped with RoundToNearest(5), and a result of 0 is raised to 1,
    /// the slider's minimum.
    /// </summary>
    public void onClubMinLevelSliderEndDrag()
    {
        var actual = (int) this.GetElementByName<Slider>("clubMinLevelSlider").value;
        var toSet = actual.RoundToNearest(5);
        if (toSet == 0)
        {
            toSet = 1;
        }

        this.GetElementByName<Slider>("clubMinLevelSlider").value = toSet;
    }

    /// <summary>
    /// Fills the chooser popup with one image button per known club symbol. Each image is pivoted
    /// at its top-left corner, and its scale is reset to 1 after reparenting. A click stores that
    /// symbol and closes the popup.
    /// </summary>
    public void openSymbolChooseWindow()
    {
        @_.WindowsManager.OpenWindow<MessageSmallElements>()
            .init(new SmallElementsContainerContext(GetLockit("fls.talentPath.choose"), (container) =>
            {
                foreach (var symbol in @_.InitialData.club.symbols)
                {
                    var image = new GameObject();
                    var rt = image.AddComponent<RectTransform>();
                    rt.pivot = new Vector2(0f, 1f);
                    image.AddComponent<Image>();
                    @_.TextureManager.SetTexture(image, symbol.url);
                    image.transform.parent = container.transform;
                    rt.localScale = new Vector3(1, 1, 1);
                    var button = image.AddComponent<Button>();
                    // The copy captured by the click listener, so each button keeps its own
                    // symbol.
                    var tmp = symbol;
                    button.onClick.AddListener(() =>
                    {
                        chosenSymbol = tmp;
                        @_.WindowsManager.CloseWindow<MessageSmallElements>();
                    });
                }
            }));
    }

    /// <summary>
    /// Reads the name and description InputFields, plus the chosen symbol, membership type and
    /// minimum level.
    /// </summary>
    private ClubFrontDTO getValuesFromPage()
    {
        var name = this.GetElementByName<InputField>("namePanelInputField").text;
        var description = this.GetElementByName<InputField>("nameDescriptionInputField").text;
        var symbol = _chosenSymbol.id;
        // Slider positions 0, 1 and 2 become open, private and closed.
        var type = this.GetElementByName<ClubWindowMembershipSlider>("clubTypeSlider").getTypeForBackend();
        var level = (int) this.GetElementByName<Slider>("clubMinLevelSlider").value;
        return new ClubFrontDTO
        {
            name = name,
            description = description,
            type = type,
            symbol = symbol,
            level = level
        };
    }

    /// <summary>
    /// Valid only when the page was opened with Edit. The cast to Edit yields null otherwise, and
    /// reading clubFrontDTO would then throw. The name is left out of the request, and Edit mode
    /// disables its field.
    /// </summary>
    public void onClubEditClicked()
    {
        var club = getValuesFromPage();
        var clubId = (pageAction as ClubWindowCreate.Edit).clubFrontDTO.id;
        @_.Endpoints.SendAndRespond<ClubFrontDTO>(BRARIMEX.MessageType.EDIT_CLUB,
            new object[] {clubId, club.description, club.symbol, club.type, club.level, 50},
            true,
            result =>
            {
                // On success the local club data is rebuilt, not merged: club info holds only the
                // id and name, and the personal record marks the player as leader with an empty
                // buff record. The club window then reopens on the player's own club and this form
                // closes.
                if (result != null)
                {
                    var clubInfoDTO = new ClubInfoDTO();
                    clubInfoDTO.id = result.id;
                    clubInfoDTO.name = result.name;
                    @_.Model.Profile.clubInfo = clubInfoDTO;
                    var profile = new ClubPersonalDTO();
                    profile.id = result.id;
                    profile.member = new ClubPersonalMemberDTO();
                    profile.member.type = "leader";
                    profile.buff = new ClubPersonalBuffDTO();
                    @_.Model.Profile.clubPersonal = profile;
                    @_.WindowsManager.CloseWindow<ClubWindow>();
                    @_.GetSystem<ClubSystem>().OpenClubWindow(new ClubWindowOpenContextMe());
                    this.Container.Close();
                }
            });
    }

    /// <summary>
    /// Asks for confirmation first. The confirm callback closes the dialog and sends the removal.
    /// Club data is cleared from the profile only on success, but both club windows close whatever
    /// the reply.
    /// </summary>
    public void onClubDeleteClicked()
    {
        @_.WindowsManager.OpenWindow<YesNoWindow>()
            .Init(GetLockit("str.fls.quests.question_skip"),
                () =>
                {
                    @_.WindowsManager.CloseWindow<YesNoWindow>();
                    @_.Endpoints.SendAndRespond<SuccessDTO>(BRARIMEX.MessageType.REMOVE_CLUB,
                        new object[] {(pageAction as ClubWindowCreate.Edit).clubFrontDTO.id},
                        true,
                        msg =>
                        {
                            if (msg.success)
                            {
                                @_.Model.Profile.clubPersonal = null;
                                @_.Model.Profile.clubInfo = null;
                            }

                            @_.WindowsManager.CloseWindow<StandaloneTabWindow>();
                            @_.WindowsManager.CloseWindow<ClubWindow>();
                        });
                }
                , null);
    }

    /// <summary>
    /// Sends every form value. On success the profile gets the same leader record built in
    /// onClubEditClicked.
    /// </summary>
    public void onClubCreateClicked()
    {
        var club = getValuesFromPage();
        @_.Endpoints.SendAndRespond<ClubFrontDTO>(BRARIMEX.MessageType.CREATE_CLUB,
            new object[] {club.name, club.description, club.symbol, club.type, club.level, 50},
            true,
            result =>
            {
                if (result != null)
                {
                    var clubInfoDTO = new ClubInfoDTO();
                    clubInfoDTO.id = result.id;
                    clubInfoDTO.name = result.name;
                    @_.Model.Profile.clubInfo = clubInfoDTO;
                    var profile = new ClubPersonalDTO();
                    profile.id = result.id;
                    profile.member = new ClubPersonalMemberDTO();
                    profile.member.type = "leader";
                    profile.buff = new ClubPersonalBuffDTO();
                    @_.Model.Profile.clubPersonal = profile;
                    @_.WindowsManager.CloseWindow<ClubWindow>();
                }
            });
        // Runs right after the request is sent, without waiting for the reply.
        @_.WindowsManager.CloseWindow<ClubWindow>();
    }

    /// <summary>
    /// Strategy passed to fillWithData that supplies the starting form values and decides which
    /// controls are enabled. Create and Edit implement it.
    /// </summary>
    public abstract class OpenType
    {
        protected OpenType()
        {
        }

        internal abstract ClubSymbolDTO getSymbol();

        internal abstract bool isClubNameInputFieldEnabled();

        internal abstract bool isCreateButtonEnabled();

        internal abstract bool isDeleteButtonEnabled();

        internal abstract bool isSaveButtonEnabled();

        internal abstract int getMinLevelSliderValue();

        internal abstract string getClubTypeSliderValue();

        internal abstract string getStartingNameOfClub();

        internal abstract string getStartingDescriptionOfClub();
    }

    /// <summary>
    /// Blank form with open membership, level 1, a random symbol and an editable name; only the
    /// create button is shown.
    /// </summary>
    public class Create : ClubWindowCreate.OpenType
    {
        public Create()
        {
        }

        internal override string getClubTypeSliderValue()
        {
            return ClubWindowMembershipSlider.valueToType[0];
        }

        internal override int getMinLevelSliderValue()
        {
            return 1;
        }

        internal override string getStartingDescriptionOfClub()
        {
            return string.Empty;
        }

        internal override string getStartingNameOfClub()
        {
            return string.Empty;
        }

        internal override ClubSymbolDTO getSymbol()
        {
            // With int arguments, Random.Range excludes the upper bound, so every index is valid.
            // An empty symbol list would throw.
            return @_.InitialData.club.symbols[Random.Range(0, @_.InitialData.club.symbols.Length)];
        }

        internal override bool isClubNameInputFieldEnabled()
        {
            return true;
        }

        internal override bool isCreateButtonEnabled()
        {
            return true;
        }

        internal override bool isDeleteButtonEnabled()
        {
            return false;
        }

        internal override bool isSaveButtonEnabled()
        {
            return false;
        }
    }

    /// <summary>
    /// Prefills the form from an existing club, locks the name field, and shows the delete and save
    /// buttons instead of create.
    /// </summary>
    public class Edit : ClubWindowCreate.OpenType
    {
        public readonly ClubFrontDTO clubFrontDTO;

        public Edit(ClubFrontDTO clubFrontDTO)
        {
            this.clubFrontDTO = clubFrontDTO;
        }

        internal override string getClubTypeSliderValue()
        {
            return clubFrontDTO.type;
        }

        internal override int getMinLevelSliderValue()
        {
            return clubFrontDTO.level;
        }

        internal override string getStartingDescriptionOfClub()
        {
            return clubFrontDTO.description;
        }

        internal override string getStartingNameOfClub()
        {
            return clubFrontDTO.name;
        }

        internal override ClubSymbolDTO getSymbol()
        {
            // Falls back to the first known symbol when the club's symbol id is not in the list.
            return @_.InitialData.club.symbols.Any(t => t.id == clubFrontDTO.symbol)
                ? @_.InitialData.club.symbols.First(t => t.id == clubFrontDTO.symbol)
                : @_.InitialData.club.symbols.First();
        }

        internal override bool isClubNameInputFieldEnabled()
        {
            return false;
        }

        internal override bool isCreateButtonEnabled()
        {
            return false;
        }

        internal override bool isDeleteButtonEnabled()
        {
            return true;
        }

        internal override bool isSaveButtonEnabled()
        {
            return true;
        }
    }
}
