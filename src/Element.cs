/*
 * Describes window content as a list of small objects, each of which adds one widget to a
 * BaseBasicWindow. Text, Image, SlotsWheel and Button keep their settings from the constructor. In
 * AddTo each creates the matching Base sub-window under the window's Content and applies those
 * settings. Image uses ImageLoader to apply either a ready sprite or a URL through the texture
 * manager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public abstract class Element {

    abstract internal void AddTo(BaseBasicWindow bbc);

    public class Text : Element {

        private readonly string _Text;

        public Text(string text) {
            _Text = text;
        }

        internal override void AddTo(BaseBasicWindow bbc) {
            BaseText bt = bbc.Content.AddSubWindow<BaseText>();
            bt.Text.text = _Text;
        }
    }

    public class Image : Element {

        /// <summary>
        /// One shared separator instance, 5 high and sliced. Its sprite is fetched when this static
        /// field is initialized, before its first access, so the graphics system must exist by
        /// then.
        /// </summary>
        public static readonly Image Separator = new Image(new ImageLoader(AssetDownloader.GetSprite(_.GetSystem<GraphicsSystem>().Separator)), 5, UnityEngine.UI.Image.Type.Sliced);

        private ImageLoader _ImageLoader;
        private int Height;
        private UnityEngine.UI.Image.Type Type;

        public Image(ImageLoader loader, int height, UnityEngine.UI.Image.Type type = UnityEngine.UI.Image.Type.Simple) {
            _ImageLoader = loader;
            Height = height;
            Type = type;
        }

        internal override void AddTo(BaseBasicWindow bbc) {
            BaseImage bi = bbc.Content.AddSubWindow<BaseImage>();
            _ImageLoader.SetImage(bi.Image);
            bi.Image.type = Type;
            bi.Height = Height;
        }

        public class ImageLoader {
            public string ImageUrl;
            public Sprite Sprite;

            public ImageLoader() {

            }

            public ImageLoader(string url) {
                ImageUrl = url;
            }

            public ImageLoader(Sprite sprite) {
                Sprite = sprite;
            }

            internal void SetImage(UnityEngine.UI.Image image) {
                // The texture is unset first so that a load started for an earlier URL on this
                // object no longer applies. A sprite takes precedence over a URL, and when both
                // are null the image is only unset.
                _.TextureManager.UnsetTexture(image.gameObject);
                if (Sprite != null) {
                    image.sprite = Sprite;
                } else if (ImageUrl != null) {
                    _.TextureManager.SetTexture(image, ImageUrl);
                }
            }

            internal void SetImage(GameObject go) {
                UnityEngine.UI.Image image = go.GetComponent<UnityEngine.UI.Image>();
                if (image != null) {
                    SetImage(image);
                } else {
                    // Without an Image component a sprite cannot be shown, so it is only reported,
                    // while a URL is still handed to the texture manager together with the
                    // GameObject.
                    if (Sprite != null) {
                        Debug.LogError("There is no image but sprite != null.");
                    }
                    if (ImageUrl != null) {
                        _.TextureManager.SetTexture(go, ImageUrl);
                    }
                }
            }

            internal void UnsetTexture(GameObject go) {
                _.TextureManager.UnsetTexture(go);
            }
        }
    }

    public class SlotsWheel : Element {

        private global::SlotsWheel.SlotFiller SlotFiller;
        private int ElementNumer;
        private Type PrefabType;

        public SlotsWheel(Type prefabType, global::SlotsWheel.SlotFiller slotFiller, int num) {
            SlotFiller = slotFiller;
            ElementNumer = num;
            PrefabType = prefabType;
        }

        internal override void AddTo(BaseBasicWindow bbc) {
            BaseSlotsWheel bSlot = bbc.Content.AddSubWindow<BaseSlotsWheel>();
            bSlot.SlotsWheel.PopulateScroll(PrefabType, SlotFiller, ElementNumer);
        }
    }

    public class Button : Element {

        private Action<BaseBasicWindow> Action;
        private string _Text;

        public Button(string text, Action<BaseBasicWindow> p) {
            _Text = text;
            Action = p;
        }

        internal override void AddTo(BaseBasicWindow bbc) {
            BaseButton b = bbc.Content.AddSubWindow<BaseButton>();
            b.Text.text = _Text;
            // Clearing the handlers added from code means a click runs only this Action, which
            // receives the owning window so it can, for example, close it.
            b.Button.onClick.RemoveAllListeners();
            b.Button.onClick.AddListener(delegate () {
                Action(bbc);
            });
        }
    }
}
