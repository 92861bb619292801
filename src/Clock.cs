/*
 * Drives three clock hands from the system clock. Start snaps each assigned hand to the current
 * time. FixedUpdate then eases each hand toward its target angle and plays a tick whenever the
 * second changes.
 */
using UnityEngine;

public class Clock : MonoBehaviour
{
    public Transform armHour;
    public Transform armMinute;
    public Transform armSecond;
    public float wobble;
    public AudioSource clock;
    public int oldVal;
    // Start is called before the first frame update
    void Start()
    {
        System.DateTime time = System.DateTime.Now;
        
        // Negative z angles turn clockwise, and the hour hand takes Hour 0-23 at 30 degrees each,
        // so 15:00 gives -450, the same pose as 3 o'clock.
        if(armHour)
            armHour.rotation = Quaternion.Euler(0,0,time.Hour * -30);
        if(armMinute)
            armMinute.rotation = Quaternion.Euler(0,0,time.Minute * -6);
        if(armSecond)    
            armSecond.rotation = Quaternion.Euler(0,0,time.Second * -6);
    }

    void FixedUpdate()
    {
        System.DateTime time = System.DateTime.Now;
        if(armHour)
            armHour.rotation = Quaternion.LerpUnclamped(armHour.rotation, Quaternion.Euler(0,0,time.Hour * -30), wobble);
        if(armMinute)
            armMinute.rotation = Quaternion.LerpUnclamped(armMinute.rotation, Quaternion.Euler(0,0,time.Minute * -6), wobble);
        if(armSecond)
            armSecond.rotation = Quaternion.LerpUnclamped(armSecond.rotation, Quaternion.Euler(0,0,time.Second * -6), wobble);


        if(clock != null && oldVal != time.Second)
        {
            // The modulo picks 0.8 on even seconds and 1.2 on odd ones, so the ticks alternate,
            // and a random 0.9 to 1.1 factor varies each one.
            clock.pitch = Random.Range(0.9f, 1.1f) * Mathf.Lerp(0.8f, 1.2f, time.Second % 2);
            clock.Play();
            oldVal = time.Second;
        }
    }
}
