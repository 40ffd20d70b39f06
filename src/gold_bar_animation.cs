/*
 * Fills the Image on its object from 0 to full over the daily income's 10 s refresh; Reset starts again from 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class gold_bar_animation : MonoBehaviour
{
    private const float FILL_TIME = 10f;

    void Update()
    {
        Image bar = GetComponent<Image>();
        bar.fillAmount = Mathf.Min(1f, bar.fillAmount + Time.deltaTime / FILL_TIME);
    }

    public void Reset()
    {
        GetComponent<Image>().fillAmount = 0f;
    }
}
