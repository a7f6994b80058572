/*
 * Fades a Light from its starting intensity down to zero whenever Flash is called. It does this by
 * replaying one reusable DOTween tween that writes into a field, and Update copies that field onto
 * the light every frame.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class TweenLightIntensity : MonoBehaviour
{
    public float falloffTime = 0.5f;
    
    public Ease ease = Ease.OutQuad;
    
    private Light flasher;
    
    private Tween tween;
    
    private float startingIntensity;
    
    private float progress = 1;
    
    private List<int> triggers;
    
    void Awake()
    {
        triggers = new List<int>();
        
        flasher = GetComponent<Light>();
        startingIntensity = flasher.intensity;
        
        flasher.intensity = 0;
        
        // Auto-kill is off so the finished tween survives, letting Flash rewind and replay it.
        tween = DOTween.To(x =>
        {
            progress = x;
        }, startingIntensity, 0, falloffTime).SetEase(ease).SetAutoKill(false).Play();
    }

    public void Flash(int trigger)
    {
        // An id that is already recorded is cleared without a flash, so the same id flashes only
        // on every other call.
        if (triggers.Contains(trigger))
        {
            triggers.Remove(trigger);
            return;
        }
        
        tween.Rewind();
        tween.PlayForward();
        triggers.Add(trigger);
    }

    private void Update()
    {
        flasher.intensity = progress;
    }
}
