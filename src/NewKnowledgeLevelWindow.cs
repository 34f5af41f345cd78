/*
 * Popup shown when a fish finishes a training level. Init finds a Blende next to the window,
 * darkens it and closes the window when the Blende is tapped. It picks a water background from the
 * fish's first type. It fills the title, level and OK texts from lockit strings, and fills the
 * three skill texts by looking up skill type keys.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class NewKnowledgeLevelWindow : WindowComponent
{
    public Blende blende;
    public Text newLevel;
    public Text fishName;
    public Text levelNum;
    public Text skill1;
    public Text skill2;
    public Text skill3;
    public Text ok;
    public Image fishImage;
    public Image waterBackground;
    public Sprite riv;
    public Sprite lake;
    public Sprite see;

    public void Close()
    {
        _.WindowsManager.CloseWindow(this, false);
    }

    public void Init(NewKnowledgeLevelDTO training)
    {
        // The serialized field is overwritten with a Blende found under the parent, including
        // inactive ones.
        this.blende = base.transform.parent.GetComponentInChildren<Blende>(true);
        // Only the first fishType entry is used. Types other than the three listed leave the
        // current background, and an empty array throws.
        switch (_.Model.FisheryModel.GetFish(training.fish_id, true).fishType[0])
        {
            case "normal":
                this.waterBackground.sprite = this.riv;
                break;
            case "spinning":
                this.waterBackground.sprite = this.lake;
                break;
            case "sea":
                this.waterBackground.sprite = this.see;
                break;
        }
        this.blende.MakeDark();
        // Each Init adds one more Close handler to the Blende.
        this.blende.OnPointerDownOnBlende += new Action(this.Close);
        ShopItemDTO fish = _.Model.FisheryModel.GetFish(training.fish_id, true);
        // The "{name}" placeholder is removed because the fish name has its own text field.
        this.newLevel.text = this.GetLockit("fls.fish.skills.training.finished").Replace("{name}", string.Empty);
        this.fishName.text = fish.name;
        _.TextureManager.SetTexture(this.fishImage, fish.big_img_url);
        this.levelNum.text = this.GetLockit("fls.fish.skills.training.level").Replace("{number}", training.training_set.number.ToString());
        // Each First throws if the training set lacks that skill type, so all three types must be
        // present.
        this.skill1.text = training.training_set.skills.First<NewKnowledgeLevelDTO.TrainingSetDTO.SkillDTO>(skill => skill.type == "weight_maximum_multiplier").value;
        this.skill2.text = training.training_set.skills.First<NewKnowledgeLevelDTO.TrainingSetDTO.SkillDTO>(skill => skill.type == "parameters").value;
        this.skill3.text = training.training_set.skills.First<NewKnowledgeLevelDTO.TrainingSetDTO.SkillDTO>(skill => skill.type == "weight_multiplier").value;
        this.ok.text = this.GetLockit("fls.fish.skills.training.button_ok");
    }
}
