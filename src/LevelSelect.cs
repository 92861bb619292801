/*
 * Fills a list with one button per level in the LevelList asset. Each button shows the level name
 * and loads its scene when clicked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelect : MonoBehaviour
{
    public LevelList LevelListAsset;
    public Transform ListElementParent;

    public GameObject ListElement;

    // Start is called before the first frame update
    void Start()
    {
        Vector3 offset = Vector3.zero;
        offset.y = -35;

        for (int i = 0; i < LevelListAsset.AllLevel.Count; i++)
        {
            GameObject instanceListElement = GameObject.Instantiate(ListElement);
            // The position is set before parenting, so with worldPositionStays false it stays as
            // the local offset: row i sits at y = -35 - 75i, for example -185 for the third row.
            instanceListElement.GetComponent<RectTransform>().position = offset;
            instanceListElement.transform.SetParent(ListElementParent, false);
            offset.y -= 75;
            // The for-loop variable is shared by all iterations, so each listener captures its own
            // copy.
            int copiedIndex = i;
            instanceListElement.GetComponent<Button>().onClick.AddListener(() => LoadLevel(copiedIndex));
            instanceListElement.GetComponentInChildren<Text>().text = LevelListAsset.AllLevel[i].LevelName;
        }

        ListElement.SetActive(false);

    }

    public void LoadLevel(int index)
    {
        SceneManager.LoadScene(LevelListAsset.AllLevel[index].LevelScene);
    }

    public void ShowHiddenMenu()
    {
        SceneManager.LoadScene("Menu");
    }


}
