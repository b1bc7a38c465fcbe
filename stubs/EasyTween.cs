// Stand-in for the EasyTween UI animation script: opening shows the panel's object, closing hides
// it.
using UnityEngine;

public class EasyTween : MonoBehaviour
{
    public void OpenAnimation()
    {
        gameObject.SetActive(true);
    }

    public void CloseAnimation()
    {
        gameObject.SetActive(false);
    }

    public bool IsObjectOpened()
    {
        return gameObject.activeSelf;
    }
}
