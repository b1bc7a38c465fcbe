using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game3
{
    public class Response : MonoBehaviour
    {
        public TextMeshProUGUI TextUi;
        public Image Image;
        public string Content;

        // Use this for initialization
        void Start()
        {
            TextUi.text = Content;
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
