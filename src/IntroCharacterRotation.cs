/*
 * Lets the player spin a character by dragging with the mouse, and the spin carries on after
 * release. OnMouseDown starts a drag; Unity calls it only for objects with a collider. Update
 * turns horizontal mouse movement into a speed and smooths it into avgSpeed, and release hands
 * avgSpeed over as the lasting speed.
 */
using DG.Tweening;
using UnityEngine;

// 인트로 캐릭터 회전 처리 스크립트
public class IntroCharacterRotation : MonoBehaviour
{
    bool dragging = false;
    float rotationSpeed = 10;
    float lerpSpeed = 1;

    Vector3 speed = new Vector3();
    Vector3 avgSpeed = new Vector3();

    void OnMouseDown()
    {
        dragging = true;
    }

    void OnMouseUp()
    {
        if (dragging)
            speed = avgSpeed;
        dragging = false;
    }

	private void Update()
	{
		if (Input.GetMouseButton(0) && dragging)
        {
            // Dragging right gives a negative speed. avgSpeed moves toward it by deltaTime × 0.1
            // of the gap, e.g. 0.0016 of it at 0.016 s.
            speed = new Vector3(-Input.GetAxis("Mouse X"), 0, 0);
            avgSpeed = Vector3.Lerp(avgSpeed, speed, Time.deltaTime * 0.1f);
        }
        else if(dragging)
        {
            speed = avgSpeed;
            dragging = false;
        }

        // Turns about the object's own up axis by speed.x × 10 degrees per frame; speed only
        // changes while dragging, so the last value keeps applying after release.
        transform.Rotate(transform.up * speed.x * rotationSpeed, Space.World);
	}

	/// <summary>
	/// This and the following event methods have empty bodies, so calling them has no effect.
	/// </summary>
	public void SkillCastingEffectEvent()
    {
        
    }

    public void SkillEvent()
    {
        
    }

    public void SkillEffectEvent()
    {
        
    }

    public void SkillProjectileEvent()
    {
        
    }

    public void AttackEffectEvent()
    {
        
    }

    public void SkillDurationEffectEvent()
    {
        
    }

    public void AttackSoundEvent()
    {
        
    }

    public void AttackEvent()
    {
        
    }
}
