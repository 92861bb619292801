/*
 * Swaps the visible panel behind a flip animation. SwitchPanel records the target and fires the
 * animator's Flip trigger. PanelFlipped then hides the current panel, shows the target and makes
 * it current.
 */
using UnityEngine;

public class PanelController : MonoBehaviour
{
    private Animator animator;

    public GameObject controlPanel;
    public GameObject pausePanel;
    public GameObject winPanel;

    public enum PanelType
    {
        ControlPanel,
        PausePanel,
        WinPanel
    }

    /// <summary>
    /// Set to the last instance whose Start ran, so other code can reach it as
    /// PanelController.main.
    /// </summary>
    public static PanelController main;

    public PanelType currentPanel;
    public PanelType targetPanel;

    void Start()
    {
        main = this;
        animator = GetComponent<Animator>();

        currentPanel = PanelType.ControlPanel;

        // pausePanel is left as it was in the scene.
        controlPanel.SetActive(true);
        winPanel.SetActive(false);
    }

    void Update()
    {
        
    }

    private void PanelFlipped()
    {
        // A flip to the panel already showing changes nothing.
        if(currentPanel == targetPanel)
            return;

        GetPanelOfType(currentPanel).SetActive(false);
        GetPanelOfType(targetPanel).SetActive(true);
        currentPanel = targetPanel;
    }

    public void SwitchPanel(PanelType panelType)
    {
        targetPanel = panelType;
        animator.SetTrigger("Flip");
    }

    private GameObject GetPanelOfType(PanelType type)
    {
        switch(type)
        {
            case PanelType.ControlPanel:
                return controlPanel;
            case PanelType.PausePanel:
                return pausePanel;
            case PanelType.WinPanel:
                return winPanel;
            default:
                return null;
        }
    }
}
