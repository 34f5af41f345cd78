// Stand-in for the Soft Mask plug-in (SoftMasking.SoftMask): a UI component that keeps its mask sprite.
using UnityEngine;
using UnityEngine.EventSystems;

namespace SoftMasking
{
    public class SoftMask : UIBehaviour
    {
        [SerializeField] Sprite m_Sprite;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
    }
}
