/*
 * Copies the public progress value onto the child slider "Lodingbar" every frame and shows or
 * hides the whole view.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Canvas))]
public class LoadingView : MonoBehaviour
{

    /// <summary>
    /// Set by other code and applied to the slider on the next Update.
    /// </summary>
    public float progress;

    private Slider progressSlider;


    void Start()
    {
        progressSlider = transform.FindChild("Lodingbar").GetComponent<Slider>();
    }
    void Update()
    {
        if (progressSlider != null)
        {
            progressSlider.value = progress;
        }
    }
  

    public void HidView()
    {
        gameObject.SetActive(false);
    }

    public void ShowView()
    {
        gameObject.SetActive(true);
    }
}
