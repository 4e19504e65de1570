/*
 * Reacts to ball contacts: any collision clears its constant force, posts add a sound and
 * vibration, and a glove trigger while Game.HitGlove is unset deflects the ball and plays a random
 * save clip.
 */
using UnityEngine;

[System.Serializable]
public class BallCollision : MonoBehaviour
{
  public AudioSource Source;
  public AudioClip PostHit;
  public AudioClip[] Save;

  public void OnCollisionEnter(Collision collision)
  {
    GetComponent<ConstantForce>().force = Vector3.zero;
    if(collision.gameObject.tag == "Post")
    {
      AudioSource.PlayClipAtPoint(PostHit, transform.position);
      Handheld.Vibrate();
    }
  }
  public void OnTriggerEnter(Collider other)
  {
    if (other.gameObject.tag == "Glove" || other.gameObject.tag == "Glove2")
      if(!Game.HitGlove && !GetComponent<Rigidbody>().isKinematic)
      {
        Game.HitGlove = true;
        var vel = GetComponent<Rigidbody>().velocity;
        vel.x /= 4;
        // For vel.z of 12 or -12 the result is -2, so the ball always heads along negative z.
        vel.z = -Mathf.Abs(vel.z / 6);
        GetComponent<Rigidbody>().velocity = vel;
        Source.PlayOneShot(Save[Random.Range(0, Save.Length)], 0.2f);
      }
  }
}
