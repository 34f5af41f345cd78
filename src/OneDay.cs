/*
 * A single day tab in an event's days strip. Init derives a display status from the day's data,
 * then shows the date, a cross, a lock or a tick with a matching material. It also sets
 * clickability, marks the selection and applies the side sprite. A click selects the tab through
 * the parent DaysPanel and forwards the event and day ids to the first open window of several
 * event window types. Drags are passed on to the panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OneDay : WindowElement, IDragHandler
{
    public Sprite unselectedSpriteLeft;
    public Sprite unselectedSpriteCenter;
    public Sprite unselectedSpriteRight;
    public Sprite selectedSpriteLeft;
    public Sprite selectedSpriteCenter;
    public Sprite selectedSpriteRight;
    public Color unpressedColor;
    public Color pressedColor;
    public Color unpressedShadowColor;
    public Color pressedShadowColor;

    private bool Clickable;
    private int EventId;
    private int DayId;
    private string StringDayId;

    private DaysPanel _panel;
    private DaysPanel panel
    {
        // The parent panel is looked up on first use and then cached.
        get { return _panel ?? (_panel = GetComponentInParent<DaysPanel>()); }
    }

    private Side direction = Side.Middle;

    internal void Init(
        int eventId,
        DayDTO[] daysDTO,
        DayDTO dayDTO,
        int selectedDayId,
        bool clickable,
        bool participating,
        Side _direction = null
    )
    {
        this.EventId = eventId;
        // DayId is the array index plus one, e.g. the third day gets 3. A day missing from the
        // array gets 0.
        this.DayId = System.Array.IndexOf(daysDTO, dayDTO) + 1;
        if (_direction != null)
        {
            this.direction = _direction;
        }
        StringDayId = dayDTO.id;

        var status = dayDTO._Status;
        // The shown status is corrected by the end time. An Active day whose end is not positive
        // shows as Failure, and a Failure day with a positive end shows as Active.
        if (dayDTO.end <= 0 && status == DayDTO.Status.Active)
            status = DayDTO.Status.Failure;
        if (status == DayDTO.Status.Failure && dayDTO.end > 0)
            status = DayDTO.Status.Active;

        // When the player is not participating, or the day has a positive begin, the tab shows
        // locked and cannot be clicked.
        if (!participating || dayDTO.begin > 0)
        {
            status = DayDTO.Status.Idle;
            clickable = false;
        }

        var et = gameObject.GetComponent<EventTrigger>();
        // Clickability checks the raw status from the day data, not the corrected one, together
        // with the flag. The result enables the Button and the EventTrigger and is stored in the
        // field.
        Clickable = gameObject.GetComponent<UnityEngine.UI.Button>().enabled = et.enabled = dayDTO._Status.IsClickable
            && clickable;

        // An Active tab shows the day name. The other statuses hide the name and show an icon,
        // with a grayscale background for Failure and Idle.
        if (status == DayDTO.Status.Active)
        {
            GetElementByName("image").SetActive(false);
            GetElementByName("textDate").SetActive(true);
            GetElementByName<UnityEngine.UI.Image>("bg").material = null;
            GetText("textDate").text = dayDTO.name;
        }

        else if (status == DayDTO.Status.Failure)
        {
            GetElementByName<UnityEngine.UI.Image>("image").sprite = AssetDownloader.GetSprite(_.GetSystem<GraphicsSystem>().Cross);
            GetElementByName("image").SetActive(true);
            GetElementByName("textDate").SetActive(false);
            GetElementByName<UnityEngine.UI.Image>("bg").material = _.GetSystem<GraphicsSystem>().Grayscale;
        }

        else if (status == DayDTO.Status.Idle)
        {
            GetElementByName("image").SetActive(true);
            GetElementByName<UnityEngine.UI.Image>("image").sprite = AssetDownloader.GetSprite(_.GetSystem<GraphicsSystem>().Lock);
            GetElementByName("textDate").SetActive(false);
            GetElementByName<UnityEngine.UI.Image>("bg").material = _.GetSystem<GraphicsSystem>().Grayscale;
        }

        else if (status == DayDTO.Status.Success)
        {
            GetElementByName("image").SetActive(true);
            GetElementByName<UnityEngine.UI.Image>("image").sprite = AssetDownloader.GetSprite(_.GetSystem<GraphicsSystem>().Tick);
            GetElementByName("textDate").SetActive(false);
            GetElementByName<UnityEngine.UI.Image>("bg").material = null;
        }
        // change sprite and text color
        ChangeSelected(selectedDayId);
        // With no _direction passed, the default Middle side is kept.
        direction.SetSideForDay(GetElementByName<UnityEngine.UI.Image>("bg"));
    }

    public void OnClick()
    {
        panel.ChangeSelected(DayId);
        // Window types are checked in a fixed order, and only the first open one receives the
        // click. The seasonal and album connectors also get DayId.
        if (_.WindowsManager.GetWindow<EventSeasonalMainConnector>() != null)
        {
            _.WindowsManager.GetWindow<EventSeasonalMainConnector>().onDaysClick(EventId, StringDayId, DayId);
        }
        else if (_.WindowsManager.GetWindow<EventAlbumMainConnector>() != null)
        {
            _.WindowsManager.GetWindow<EventAlbumMainConnector>().onDaysClick(EventId, StringDayId, DayId);
        }
        else if (_.WindowsManager.GetWindow<LotteryEventWindow>() != null)
        {
            _.WindowsManager.GetWindow<LotteryEventWindow>().onDaysClick(EventId, StringDayId);
        }
        else if (_.WindowsManager.GetWindow<EventDonateWindow>() != null)
        {
            _.WindowsManager.GetWindow<EventDonateWindow>().onDaysClick(EventId, StringDayId);
        }
        else if (_.WindowsManager.GetWindow<EventMagazineWindow>() != null)
        {
            _.WindowsManager.GetWindow<EventMagazineWindow>().onDaysClick(EventId, StringDayId);
        }
    }

    internal void ChangeSelected(int dayId)
    {
        // Called for every tab with the chosen id. Only the tab whose DayId matches gets the
        // selected sprite and colors.
        bool selected = (dayId == DayId);
        GetElementByName<UnityEngine.UI.Image>("bg").sprite = GetSprite(selected);
        GetText("textDate").color = selected ? pressedColor : unpressedColor;
        GetElementByName<UnityEngine.UI.Shadow>("textDate").effectColor = selected ? pressedShadowColor : unpressedShadowColor;
    }

    private Sprite GetSprite(bool selected)
    {
        if (direction == Side.Left)
        {
            return selected ? selectedSpriteLeft : unselectedSpriteLeft;
        }
        if (direction == Side.Middle)
        {
            return selected ? selectedSpriteCenter : unselectedSpriteCenter;
        }
        if (direction == Side.Right)
        {
            return selected ? selectedSpriteRight : unselectedSpriteRight;
        }
        // Any other Side value logs an error and falls back to the center sprites.
        Debug.LogError("Some stuff isn't working here :O");
        return selected ? selectedSpriteCenter : unselectedSpriteCenter;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Drags on a tab are passed on to the parent panel.
        if (panel != null)
            panel.Drag(eventData);
    }
}
