// Stand-in for Unity's UI package (UnityEngine.UI, UnityEngine.EventSystems): the components and
// members the game's scripts use, holding their values; nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public Sprite overrideSprite;
        public float fillAmount = 1;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Slider : Behaviour
    {
        [SerializeField] float m_MaxValue = 1;
        [SerializeField] float m_Value;

        public float maxValue
        {
            get => m_MaxValue;
            set
            {
                m_MaxValue = value;
                this.value = m_Value;
            }
        }

        public float value { get => m_Value; set => m_Value = Mathf.Clamp(value, 0, m_MaxValue); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
}
