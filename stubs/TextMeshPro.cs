// Stand-in for TextMeshPro's UI label: it only holds its text, which the host prints.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}
