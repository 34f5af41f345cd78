/*
 * Popup for choosing how many units of one donation item to give. The count starts at 1, and the
 * less and more buttons keep it between 1 and the donation's amount. The label shows the total
 * points for the count. Donate hands the donation and the count to the callback, then closes the
 * popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class DonateItemsWindow : WindowComponent
{
    public Text title;
    public Text valueText;
    public Text buttonText;
    public Button less;
    public Button more;
    public Button donate;
    public ItemLayoutSlot itemSlot;
	public Blende blende;

	private System.Action<ItemToDonate, int> onClick;
	private ShopItemDTO item;
	private ItemToDonate donation;
	private int value = 1;


	public void Init(ShopItemDTO item, ItemToDonate donation, System.Action<ItemToDonate, int> onClick)
	{
		blende.OnPointerDownOnBlende += Close;

		this.item = item;
		this.donation = donation;
		this.onClick = onClick;
		title.text = GetLockit("fls.donate.event.items.gimmie");
		buttonText.text = GetLockit("fls.donate.event.item.donate");

		less.onClick.AddListener(Lower);
		more.onClick.AddListener(Higher);
		donate.onClick.AddListener(OnClick);
		itemSlot.Init(item);
		UpdateValue();
	}

	private void OnClick()
	{
		if (onClick != null)
			onClick(donation, value);
		Close();
	}

	private void Lower()
	{
		value = Mathf.Max(1, value - 1);
		UpdateValue();
	}

	private void Higher()
	{
		// The donation's amount is the ceiling, e.g. amount 3 and value 3 gives Min(3, 4) = 3.
		value = Mathf.Min(donation.amount, value + 1);
		UpdateValue();
	}

	private void UpdateValue()
	{
		// For example, value 2 and 15 points per unit shows 30, the points word and (x2).
		valueText.text = (value * donation.points).ToString() + " " + GetLockit("fls.donate.event.tab.points") +
		                 " (x" + value.ToString() + ")";
	}

	public void Close()
	{
		_.WindowsManager.CloseWindow(this);
	}
}
