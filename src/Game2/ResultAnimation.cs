/*
 * Shows a short-lived popup for points won or lost. UIManager.AnimatePoints clones it and calls
 * Init, which sets the sprite, colour and number, starts the motion and schedules removal after
 * BlendSpeed seconds. Start moves it under the main canvas at StartPos. Update then eases it
 * toward TargetPos and spins the star.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game2
{
    public class ResultAnimation : MonoBehaviour
    {
        public float BlendSpeed;
        public float MovementSpeed;

        public TextMeshProUGUI ResultPoints;
        public RectTransform Transform;
        public Image ResultImage;
        public Image StarImage;
        public Image Background;

        public Sprite CorrectSprite;
        public Sprite WrongSprite;

        bool animate;
        float currentTime;
        public Vector3 StartPos = new Vector3(0, -500, 0);
        public Vector3 TargetPos = new Vector3(0, 0, 0);
        float alpha = 0f;

        // Start is called before the first frame update
        void Start()
        {
            transform.parent = UIManager.Instance.MainCanvas.transform;
            transform.localScale = new Vector3(1, 1, 1);
            Transform = GetComponent<RectTransform>();
            Transform.anchoredPosition3D = StartPos;
        }

        // Update is called once per frame
        void Update()
        {
            if (animate)
            {
                // The timer advances by fixedDeltaTime on each rendered frame, not by real frame
                // time. Once it passes BlendSpeed, the target switches to StartPos and the popup
                // slides back down.
                currentTime += Time.fixedDeltaTime;
                if (currentTime > BlendSpeed) TargetPos = StartPos;
                // Lerping by MovementSpeed*deltaTime each frame closes a fixed fraction of the
                // gap, so the popup slows as it nears the target. A factor above 1 would
                // overshoot.
                Transform.anchoredPosition3D = Vector3.Lerp(Transform.anchoredPosition3D, TargetPos, MovementSpeed * Time.deltaTime);

                //rotate the star
                StarImage.GetComponent<RectTransform>().Rotate(Vector3.back, Time.deltaTime * 100f);
            }
             

        }

        public void Init(bool result, int amount)
        {
            if (result)
            {
                ResultImage.sprite = CorrectSprite;
                Background.color = Color.green;
                ResultPoints.text = amount.ToString();
            }
            else
            {
                ResultImage.sprite = WrongSprite;
                Background.color = Color.red;
                ResultPoints.text = amount.ToString();
            }
            animate = true;
            // Invoke calls the method by name. The private Destroy wrapper below removes the whole
            // GameObject, not just this component.
            Invoke("Destroy", BlendSpeed);
        }

        void Destroy()
        {
            GameObject.Destroy(this.gameObject);
        }

    }
}
