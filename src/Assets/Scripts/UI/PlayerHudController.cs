/*
 * Player HUD that adds left and right cannon reload sliders and animations and a sail slider to
 * the health HUD. Start fetches the Slider and Animator from each cannon object. The other methods
 * set values or fire the Reload trigger, and skip anything that was not found.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHudController : HudController
{
    [SerializeField] private GameObject leftCannon, rightCannon;
    [SerializeField] private Slider sailSlider;

    private Slider leftCannonSlider, rightCannonSlider;
    private Animator leftCannonAnimator, rightCannonAnimator;

    void Start()
    {
        GetCannonsSlidersAndAnimators();
    }

    /// <summary>
    /// If either cannon object is unassigned, neither cannon's components are fetched, and all
    /// cannon calls become no-ops.
    /// </summary>
    private void GetCannonsSlidersAndAnimators()
    {
        if (leftCannon == null) return;
        if (rightCannon == null) return;
        leftCannonSlider = leftCannon.GetComponent<Slider>();
        rightCannonSlider = rightCannon.GetComponent<Slider>();
        leftCannonAnimator = leftCannon.GetComponent<Animator>();
        rightCannonAnimator = rightCannon.GetComponent<Animator>();
    }

    void Update()
    {
        
    }

    public void SetLeftCannonSlider(float value)
    {
        if (leftCannonSlider == null) return;
        leftCannonSlider.value = value;
    }

    public void SetRightCannonSlider(float value)
    {
        if (rightCannonSlider == null) return;
        rightCannonSlider.value = value;
    }

    public void SetSailSlider(float value)
    {
        if (sailSlider == null) return;
        sailSlider.value = value;
    }
    
    public void TriggerRightCannonReloadAnimation()
    {
        if (rightCannonAnimator == null) return;
        // The animator must define a trigger parameter named Reload.
        rightCannonAnimator.SetTrigger("Reload");
    }

    public void TriggerLeftCannonReloadAnimation()
    {
        if (leftCannonAnimator == null) return;
        leftCannonAnimator.SetTrigger("Reload");
    }
}
