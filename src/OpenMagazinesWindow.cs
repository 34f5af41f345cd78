/*
 * Plays through an opened magazine. Fill looks up the shop item, sets the cover, builds one page
 * and one page toggle per MagazinePageDTO, and builds summary pages in groups of six. Any
 * exception is logged and closes the window. Clicking the cover shows page 0. Each page's presser
 * goes to the next page. The last page also calls ShowSummary, which marks a magazine used, tells
 * the server it is closed and shows the summaries. Summary clicks move forward, and the last one
 * closes the window. Each page shown plays a flip sound and fades in a glow chosen by page type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BRARIMEX;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class OpenMagazinesWindow : WindowComponent
{
    public GameObject coverObject;
    public GameObject pagesObject;
    public GameObject summariesObject;
    public GameObject pagesClicks;
    public GameObject summaryClicks;
    public Image glow;
    public Image coverImage;
    public Text magazineTitle;
    public Text tapInstruction;
    public GameObject pagePrefab;
    public GameObject summaryPagePrefab;
    public GameObject clickPrefab;
    public GameObject gotoAlbum;
    public Blende blende;
    public float glowTime;
    public AnimationCurve glowCurve;
    [SerializeField]
    private GlowWithId[] glows;
    /// <summary>
    /// pages, pagesClicksList and glowsPerPage share the same index, so entry i of each belongs to
    /// page i.
    /// </summary>
    private MagazineDTO magazine;
    private List<GameObject> pages = new List<GameObject>();
    private List<GameObject> sumPages = new List<GameObject>();
    private List<FishToggle> pagesClicksList = new List<FishToggle>();
    private List<FishToggle> summaryClicksList = new List<FishToggle>();
    private List<Sprite> glowsPerPage = new List<Sprite>();
    /// <summary>
    /// The running fade is kept so that switching pages stops it before a new one starts.
    /// </summary>
    private Coroutine glowAnimation;

    private void AnimateGlow()
    {
        this.StopGlowAnimation();
        this.SetGlowAlpha(0f);
        this.glowAnimation = base.StartCoroutine(this.AnimatingGlow());
        base.gameObject.AddComponent<ImageFinder>();
    }

    private IEnumerator AnimatingGlow()
    {
        // Unscaled time keeps the fade running when timeScale is changed. For example, with
        // glowTime 0.5, part reaches 0.5 after 0.25 seconds; the loop ends once part passes 1.
        float startTime = Time.unscaledTime;
        float part = 0f;
        do
        {
            this.SetGlowAlpha(this.glowCurve.Evaluate(part));
            float currentTime = Time.unscaledTime;
            part = (currentTime - startTime) / this.glowTime;
            yield return null;
        }
        while (part <= 1f);
    }

    public void Close()
    {
        _.WindowsManager.CloseWindow(this, false);
    }

    public void Fill(MagazineDTO _magazine)
    {
        try
        {
            this.magazine = _magazine;
            // A tap on the Blende closes the window at any stage.
            this.blende.OnPointerDownOnBlende += delegate {
                this.Close();
            };
            this.gotoAlbum.GetComponentInChildren<Text>().text = _.GetSystem<LockitSystem>().GetLockit("btnGoToAlbum");
            this.tapInstruction.text = _.GetSystem<LockitSystem>().GetLockit("fls.fish.magazine.subtitle");
            ShopItemDTO itemById = _.Model.ShopModel.GetItemById(this.magazine.id);
            this.magazineTitle.text = itemById.name;
            _.TextureManager.SetTexture(this.coverImage, itemById.pages.front_page);
            this.SetPages(itemById);
            this.SetSummaryPages(itemById);
        }
        catch (Exception exception)
        {
            Debug.Log(exception.Message);
            this.Close();
        }
    }

    public void GoToAlbum()
    {
        _.GetSystem<AlbumSystem>().openTrainingFish();
    }

    private void PlayAudio()
    {
        _.GetSystem<SoundSystem>().PlayFastSound("magazine_page_flip");
    }

    public void OnClickCover()
    {
        this.coverObject.SetActive(false);
        this.pagesObject.SetActive(true);
        this.ShowPage(0);
    }

    private void SetGlowAlpha(float value)
    {
        this.glow.color = new Color(1f, 1f, 1f, value);
    }

    private void SetPages(ShopItemDTO shopMag)
    {
        int index = 0;
        foreach (MagazinePageDTO pageInfo in this.magazine.pages)
        {
            // Two per-iteration copies are captured by the closures. For example, at index 2 the
            // page shows "3", its presser calls ShowPage(3) (the next page), and its toggle calls
            // ShowPage(2).
            int pageNumberToDisplay = index + 1;
            int pageNumberToIterate = index;
            GameObject item = UnityEngine.Object.Instantiate<GameObject>(this.pagePrefab, this.pagesObject.transform);
            // First throws if no background URL exists for this page type; Fill's catch then
            // closes the window.
            string bgURL = shopMag.pages.pages.First<MagazineShopPagesDTO.PagesUrlsDTO>(p => p.type == pageInfo.type).image;
            item.GetComponent<MagazinePage>().Fill(pageInfo, pageNumberToDisplay, () => this.ShowPage(pageNumberToDisplay), bgURL);
            item.SetActive(false);
            this.pages.Add(item);
            // glows must include an entry for every page type, or First throws here.
            this.glowsPerPage.Add(this.glows.First<GlowWithId>(g => (g.id == pageInfo.type)).glow);
            FishToggle toggle = UnityEngine.Object.Instantiate<GameObject>(this.clickPrefab, this.pagesClicks.transform).GetComponent<FishToggle>();
            this.pagesClicksList.Add(toggle);
            toggle.onClick += () => this.ShowPage(pageNumberToIterate);
            index++;
        }
        // The last page's presser already calls ShowPage(Count), which is out of range and only
        // hides all pages. This listener then switches to the summaries. An empty page list throws
        // here.
        this.pages[this.pages.Count - 1].GetComponent<MagazinePage>().presser.onClick.AddListener(() => this.ShowSummary());
    }

    private void SetSummaryPages(ShopItemDTO shopMag)
    {
        MagazinePageDTO lastPage = this.magazine.pages.Last<MagazinePageDTO>();
        List<MagazinePageDTO> group = new List<MagazinePageDTO>();
        int summaryIndex = 0;
        foreach (MagazinePageDTO page in this.magazine.pages)
        {
            group.Add(page);
            // Pages are grouped in sixes, and the final partial group is flushed at the last page.
            // For example, 14 pages give summaries of 6, 6 and 2 with indices 0, 1 and 2.
            if ((group.Count >= 6) || ((group.Count > 0) && (page == lastPage)))
            {
                // A local copy is captured so each closure keeps its own summary index.
                int summary = summaryIndex++;
                MagazineSummaryPage summaryPage = UnityEngine.Object.Instantiate<GameObject>(this.summaryPagePrefab, this.summariesObject.transform).GetComponent<MagazineSummaryPage>();
                summaryPage.Fill(group.ToArray(), shopMag.pages.summary_page, shopMag);
                // The final summary closes the window; earlier ones move to the next summary.
                if (page == lastPage)
                {
                    summaryPage.onClick += () => this.Close();
                }
                else
                {
                    summaryPage.onClick += () => this.ShowSummaryPage(summary + 1);
                }
                FishToggle toggle = UnityEngine.Object.Instantiate<GameObject>(this.clickPrefab, this.summaryClicks.transform).GetComponent<FishToggle>();
                this.summaryClicksList.Add(toggle);
                toggle.onClick += () => this.ShowSummaryPage(summary);
                this.sumPages.Add(summaryPage.gameObject);
                group = new List<MagazinePageDTO>();
            }
        }
    }

    public void ShowSummary()
    {
        // The local counter drops by one; the server is told through CLOSE_MAGAZINE, which has no
        // reply handler.
        MagazinesSystem.ReportUsed();
        _.Endpoints.Send<MagazineDTO>(MessageType.CLOSE_MAGAZINE, new object[] { this.magazine.id }, false, null, null, false);
        this.pagesObject.SetActive(false);
        this.summariesObject.SetActive(true);
        this.ShowSummaryPage(0);
        this.gotoAlbum.SetActive(true);
    }

    public void ShowPage(int index)
    {
        this.PlayAudio();
        foreach (GameObject obj2 in this.pages)
        {
            obj2.SetActive(false);
        }
        foreach (FishToggle toggle in this.pagesClicksList)
        {
            toggle.Turn(false);
        }
        // An out-of-range index leaves every page and toggle off, with no glow change.
        if ((index >= 0) && (index < this.pages.Count))
        {
            this.pages[index].SetActive(true);
            this.pagesClicksList[index].Turn(true);
            this.glow.sprite = this.glowsPerPage[index];
            this.AnimateGlow();
        }
    }

    public void ShowSummaryPage(int index)
    {
        this.PlayAudio();
        // Summary pages have no glow, so any fade is stopped and its alpha reset.
        this.StopGlowAnimation();
        foreach (GameObject obj2 in this.sumPages)
        {
            obj2.SetActive(false);
        }
        foreach (FishToggle toggle in this.summaryClicksList)
        {
            toggle.Turn(false);
        }
        if ((index >= 0) && (index < this.sumPages.Count))
        {
            this.sumPages[index].SetActive(true);
            this.summaryClicksList[index].Turn(true);
        }
    }

    private void StopGlowAnimation()
    {
        if (this.glowAnimation != null)
        {
            base.StopCoroutine(this.glowAnimation);
        }
        // Alpha is reset even when no fade is running, so the glow is always hidden after this
        // call.
        this.SetGlowAlpha(0f);
        this.glowAnimation = null;
    }

    [Serializable]
    private class GlowWithId
    {
        public string id;
        public Sprite glow;
    }
}
