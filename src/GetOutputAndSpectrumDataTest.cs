/*
 * Draws a 64-bar spectrum each frame from the attached AudioSource, using the fill amount of the
 * Image children under the object tagged Respawn.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetOutputAndSpectrumDataTest : MonoBehaviour
{
    private AudioSource AS;
    private float Aver;
    private Image[] SpectrumImg = new Image[64];
    private Image[] SpectrumImg1 = new Image[64];
    float lastCreated = 0.0f;
    private bool positive;


    void Start()
    {
        AS = GetComponent<AudioSource>();
        Debug.Log(AS.name);
        GameObject GO = GameObject.FindGameObjectWithTag("Respawn");
        for (int i = 0; i < GO.transform.childCount; i++)
        {
            SpectrumImg[i] = GO.transform.GetChild(i).GetComponent<Image>();
        }

        GO = GameObject.FindGameObjectWithTag("Finish");
    }

    float[] samples = new float[64];

    int frecvency = 0;
    int sum = 0;
    int sumLast = 0;
    int count = 0;

    // Update is called once per frame
    void Update()
    {
        lastCreated += Time.deltaTime;
        // GetSpectrumData needs a power-of-two array of at least 64, which samples meets; it reads
        // channel 0 with a Blackman window.
        AS.GetSpectrumData(samples, 0, FFTWindow.Blackman);
        for (int i = 0; i < 64; i++)
        {
                // Scaled by 10, so a magnitude of 0.05 fills half a bar.
                SpectrumImg[i].fillAmount = samples[i]*10;
        }


    }
}
