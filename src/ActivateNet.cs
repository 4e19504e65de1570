/*
 * Pushes a cloth net outward when an object named Ball enters this trigger, scaling the push by
 * the ball's speed and clearing it about 0.15 seconds later. Game.NetImpactHappened is set on the
 * first hit and never cleared here, so later hits on any trigger do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ActivateNet : MonoBehaviour
{
    public InteractiveCloth Net;
    public int State;

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "Ball")
        {
            StartCoroutine("HitNet", other.gameObject.rigidbody.velocity.magnitude);
        }
    }

    public IEnumerator HitNet(float Speed)
    {
        if (Game.NetImpactHappened == true)
        {
            yield break;
        }
        else
        {
            Game.NetImpactHappened = true;
        }

        // A ball at speed 60 gives a factor of 2, so the back trigger applies (0, 20, 180).
        Speed /= 30f;

        if (this.gameObject.name == "NetTriggerBack")
        {
            Net.externalAcceleration = new Vector3(0f, 10f, 90f) * Speed;
        }
        else if (this.gameObject.name == "NetTriggerLeft")
        {
            Net.externalAcceleration = new Vector3(-90f, 10f, 0f) * Speed;
        }
        else if (this.gameObject.name == "NetTriggerRight")
        {
            Net.externalAcceleration = new Vector3(90f, 10f, 0f) * Speed;
        }

        yield return null;
        yield return new WaitForSeconds(0.15f);
        yield return null;

        Net.externalAcceleration = Vector3.zero;
    }
}
