/*
 * Scrolls the main texture of the assigned renderer, with offsets computed from Time.time each
 * frame.
 */
using UnityEngine;

public class ScrollTexture : MonoBehaviour
{
    public MeshRenderer renderer;

    public float ScrollSpeed = 0.9f;
    public float ScrollSpeed2 = 0.9f;

    // Use this for initialization
    void Start()
    {
        MeshRenderer mr = renderer.GetComponent<MeshRenderer>();
    }
    // Update is called once per frame
    void Update()
    {
        float offsetmaintextureX = Time.time * ScrollSpeed;
        float offsetmaintextureY = Time.time * ScrollSpeed2;


        // The axes are crossed: ScrollSpeed2 drives X and ScrollSpeed drives negative Y. At t = 2
        // with both speeds at 0.9, the offset is (1.8, -1.8).
        renderer.material.mainTextureOffset = new Vector2(offsetmaintextureY, -offsetmaintextureX);
    }
}
