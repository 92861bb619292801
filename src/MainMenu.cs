/*
 * Runs the title screen. It keeps the display awake and adjusts the resolution toward a 9:16
 * aspect. After three seconds it flies out one MagnetBoy per second from the SpawnZone, up to ten
 * at a time, and a left click opens the Menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : LevelController
{
    int MagnetBoyCount = 0;
    public GameObject MainMenuRoot;
    public GameObject LevelSelectRoot;

    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        int height = Screen.currentResolution.height;
        int width = Screen.currentResolution.width;

        float target = 9f/16;
        float current = (float) Screen.width / Screen.height;
        // dif is the window's aspect ratio over 9:16, so an exact 9:16 window gives 1 and keeps
        // its resolution.
        float dif = current / target;

            if(dif < 1)
            {
                // we need to reduce the width
                Screen.SetResolution((int)(width * dif), height, true);
            }
            else if(dif > 1)
            {
                float reverse = 1f / dif;
                // we need to reduce the height
                Screen.SetResolution(width, (int)(height * reverse), true);
            }

        InvokeRepeating("MagnetBoySpawn", 3.0f, 1f);
    }

    void MagnetBoySpawn()
    {
        if(MagnetBoyCount < 10)
        { 
            SpawnZone spawnZone = GameObject.FindObjectOfType<SpawnZone>();

            // The count rises before the SpawnZone check, so ticks without a zone still use up the
            // ten slots.
            MagnetBoyCount++;
            if(spawnZone != null)
            {
                GameObject MagnetBoyInstance = Instantiate(MagnetBoyPrefab, spawnZone.transform.position, Quaternion.identity);

                Animator magnetBoyAnimator = MagnetBoyInstance.GetComponent<MagnetBoy>().animator;

                magnetBoyAnimator.SetTrigger("ForceFlying");

                Destroy(magnetBoyAnimator.GetComponent<MagnetBoyAnimationNotifications>());
            }
        }
    }

    void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            SceneManager.LoadScene("Menu");
        }
    }

    public override void MagnetBoyDeath(MagnetBoy magnetBoy)
    {
        Destroy(magnetBoy.gameObject);
        // Frees a slot, so a later repeating tick can spawn a replacement.
        MagnetBoyCount--;
    }

}
