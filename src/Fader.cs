using UnityEngine;

public class Fader : MonoBehaviour
{
    public bool start;
    public float fadeDamp;
    public string fadeScene;
    public Color fadeColor;
    public float alpha;
    bool isFadeIn;

    // Fades the colour in, asks for the scene at full cover, then fades out and removes itself.
    void Update()
    {
        if (!start)
        {
            return;
        }
        if (!isFadeIn)
        {
            alpha += fadeDamp * Time.deltaTime;
            if (alpha >= 1)
            {
                alpha = 1;
                isFadeIn = true;
                Application.LoadLevel(fadeScene);
            }
        }
        else
        {
            alpha -= fadeDamp * Time.deltaTime;
            if (alpha <= 0)
            {
                alpha = 0;
                Destroy(gameObject);
            }
        }
        fadeColor.a = alpha;
    }
}
