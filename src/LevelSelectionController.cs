/*
 * Runs a level-select carousel of punch cards, one per level. A horizontal drag scrolls the
 * fractional index slide with momentum and then snaps it to targetID. A vertical drag pulls the
 * centred card down, and releasing it fully pulled switches to LoadLevel, which plays a sound and
 * loads that level's scene a quarter second later. Every frame, each card's position, yaw and
 * scale are derived from its distance to slide.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelSelectionController : MonoBehaviour
{
    public LevelList levelList;

    public Transform[] cards;
    public GameObject cardContainer;
    public GameObject buttonContainer;

    public GameObject punchCardPrefab;
    public GameObject buttonPanel;

    public int currentId = 0;
    /// <summary>
    /// Fractional card index shown in the middle; Update clamps it to 0 through cards.Length - 1
    /// each frame.
    /// </summary>
    [Range(0, 1)]
    public float slide;
    public float slide2;
    public Vector2 mouseStartPosition;
    public float velocityHorizontal;
    public float velocityVertical;
    /// <summary>
    /// How far the centred card is pulled down: 0 at rest, -520 fully pulled, and between -600 and
    /// -450 while loading.
    /// </summary>
    private float verticalSlide = 0;
    /// <summary>
    /// Press depth from 0 to 1 that shrinks the cards near the centre to as little as 95 percent.
    /// </summary>
    public float cardPush = 0;

    [Range(0,2)] public float posPow = 0.5f;
    [Range(0,2)] public float rotPow = 0.5f;
    [Range(0,2)] public float scalePow = 0.5f;

    public float slideAmount = 300;
    public float pushAmount = 100;
    public float rotateAmount = 10;
    public float scaleAmount = 1f;

    public float scrollSpeedHorizontal = 0.01f;

    /// <summary>
    /// The card that slide settles on and that a load opens; the first card until a press or a
    /// focus button moves it.
    /// </summary>
    private int targetID = 0;

    MenuState menuState;
    MoveMode moveMode;

    private float oldSlide;

    /// <summary>
    /// Counts down from 1, and from 0.25 once loading starts; the scene loads when it drops below
    /// zero.
    /// </summary>
    private float loadingTime = 1;

    private bool initiateLoad = false;

    public AudioSource swipe;
    public AudioSource checkIn;
    public AudioSource checkOut;

    private bool checkinFlag = false;

    private enum MenuState {
        LevelSelect,
        LoadLevel
    }

    private enum MoveMode {
        None,
        Horizontal,
        Vertical
    }

    // Start is called before the first frame update
    void Start()
    {
        cards = new Transform[levelList.AllLevel.Count];
        for (int i = 0; i < levelList.AllLevel.Count; i++)
        {
            cards[i] = Instantiate(punchCardPrefab, Vector3.zero, Quaternion.identity).GetComponent<Transform>();
            cards[i].SetParent(cardContainer.transform, false);
            cards[i].GetComponent<PunchCard>().SetLevelInfo(levelList.AllLevel[i]); 
        }
        slide = 0;
        oldSlide = slide;
    }

    // Update is called once per frame
    void Update()
    {
        // The decay is unscaledDeltaTime * 5 per frame, about 10 percent at 0.02 s. On unscaled
        // time, like the rest of the carousel, so a swipe still ends while timeScale is 0.
        velocityHorizontal = Mathf.Lerp(velocityHorizontal, 0, Time.unscaledDeltaTime * 5);

        if(menuState == MenuState.LevelSelect)
        {
            if(Input.GetMouseButtonDown(0))
            {
                mouseStartPosition = Input.mousePosition;

                targetID = Mathf.RoundToInt(slide);

                moveMode = MoveMode.None;
            }
            if(Input.GetMouseButton(0))
            {
                if(moveMode == MoveMode.None)
                {
                    cardPush = Mathf.Lerp(cardPush, 1f, 10 * Time.unscaledDeltaTime);
                    Vector2 difference = mouseStartPosition - (Vector2) Input.mousePosition;
                    // Drag is measured in screen fractions, so on a 1080 by 1920 screen a 60-pixel
                    // horizontal move gives 0.056 and picks a mode; the larger axis wins.
                    if(Vector2.Scale(difference, new Vector2(1f / Screen.width, 1f / Screen.height)).magnitude > 0.05f)
                    {
                        if(Mathf.Abs(difference.x) > Mathf.Abs(difference.y))
                        {
                            moveMode = MoveMode.Horizontal;
                        }
                        else
                        {
                            moveMode = MoveMode.Vertical;
                            targetID = Mathf.RoundToInt(slide);
                        }
                        
                    }
                }
                if(moveMode == MoveMode.Horizontal)
                {
                    cardPush = Mathf.Lerp(cardPush, 0, 10 * Time.unscaledDeltaTime);
                    // Per-frame drag in screen widths times 5, squared with its sign kept: 0.1
                    // width gives 0.25, so fast flicks gain much more speed, and dragging left
                    // moves toward later cards.
                    float difference = (mouseStartPosition.x - Input.mousePosition.x) / Screen.width * 5;
                    velocityHorizontal = Mathf.Lerp(velocityHorizontal, Mathf.Pow(Mathf.Abs(difference), 2) * Mathf.Sign(difference), Time.unscaledDeltaTime * 1);

                    mouseStartPosition = Input.mousePosition;
                }
                if(moveMode == MoveMode.Vertical)
                {
                    cardPush = Mathf.Lerp(cardPush, 1f, 10 * Time.unscaledDeltaTime);
                    // Per-frame drag in screen heights, positive when dragging down;
                    // mouseStartPosition is reset each frame, so every value is a fresh delta.
                    velocityVertical = (mouseStartPosition.y - Input.mousePosition.y) / Screen.height;

                    mouseStartPosition = Input.mousePosition;
                }
            }
            else
            {
                cardPush = Mathf.Lerp(cardPush, 0, 10 * Time.unscaledDeltaTime);
            }

            if(Input.GetMouseButtonUp(0) && moveMode == MoveMode.Vertical)
            {
                // Only a release with the card fully pulled to -520 starts loading; any other
                // vertical release lets the card spring back.
                if(verticalSlide <= -520 && Input.GetMouseButtonUp(0))
                {
                    moveMode = MoveMode.None;
                    menuState = MenuState.LoadLevel;
                }
                moveMode = MoveMode.None;
            }

            if(moveMode != MoveMode.None)
                buttonPanel.SetActive(false);
            else
                buttonPanel.SetActive(true);

            if(moveMode == MoveMode.Horizontal)
            {
                slide += velocityHorizontal * scrollSpeedHorizontal;
                // Horizontal mode ends once Update has decayed the velocity below 0.001 after
                // release. The target snaps on after a third of a card: moving forward, slide 2.4
                // gives ceil(2.067) = 3 and slide 2.2 gives 2.
                if(Mathf.Abs(velocityHorizontal) < 0.001f && !Input.GetMouseButton(0))
                if(moveMode != MoveMode.None)
                {
                    float val = Mathf.Sign(velocityHorizontal) * 0.333f;
                    targetID = (velocityHorizontal > 0) ? Mathf.CeilToInt(slide - val) : Mathf.FloorToInt(slide - val);
                    moveMode = MoveMode.None;
                }
            }
            else
            {
                // Eases toward targetID; with zero velocity the factor is unscaledDeltaTime * 20,
                // which is 0.4 at 0.02 s.
                slide = Mathf.Lerp(slide, targetID, Time.unscaledDeltaTime * 20 * (1 - Mathf.Abs(velocityHorizontal) / 0.001f));
            }

            if(moveMode == MoveMode.Vertical)
            {
                // A drag of 0.1 screen height in one frame moves the card 200 units down, held
                // between -520 and 0.
                verticalSlide -= velocityVertical * 2000;
                verticalSlide = Mathf.Clamp(verticalSlide, -520, 0);

                if(verticalSlide <= -520)
                {
                    if(!checkinFlag)
                    {
                        checkIn.Play();
                        checkinFlag = true;
                    }
                }
                else
                    checkinFlag = false;
            }
            else if(menuState == MenuState.LevelSelect)
                verticalSlide = Mathf.Lerp(verticalSlide, 0, Time.unscaledDeltaTime * 10);
        }

        if(menuState == MenuState.LoadLevel)
        {
            // Loading starts once the card, eased toward -600, passes -519; it then plays checkOut
            // and rises back toward -450.
            if(verticalSlide <= -519 && !initiateLoad)
            {
                checkOut.Play();
                loadingTime = 0.25f;
                initiateLoad = true;
            }

            if(!initiateLoad)
                verticalSlide = Mathf.Lerp(verticalSlide, -600, Time.unscaledDeltaTime * 15);
            else
                verticalSlide = Mathf.Lerp(verticalSlide, -450, Time.unscaledDeltaTime * 15);

            loadingTime -= Time.unscaledDeltaTime;
            if(initiateLoad && loadingTime < 0)
                SceneManager.LoadScene(levelList.AllLevel[targetID].LevelScene);
        }

        slide = Mathf.Clamp(slide, 0, cards.Length - 1);

        if(Mathf.RoundToInt(oldSlide) != Mathf.RoundToInt(slide))
        {
            // Restarts the swipe sound only if it is idle or already 0.075 s in, so rapid
            // scrolling does not retrigger it every frame.
            if(!swipe.isPlaying || swipe.time > 0.075)
            {
                swipe.Play();
                swipe.pitch = Random.Range(0.85f, 1.15f);
            }
            
        }
        oldSlide = slide;

        for (int i = 0; i < cards.Length; i++)
        {
            // The offset is the card's index minus currentId and slide: with currentId 0 and slide
            // 1.5, card 2 gets 0.5.
            CalculateCardTransform(cards[i], i - currentId - slide);
        }
    }

    void CalculateCardTransform(Transform t, float offset)
    {
        // The exponent eases from posPow for cards one or more steps away to 1 at the centre, so
        // far cards bunch up: offset 2 with posPow 0.5 gives 1.41 times slideAmount, which is 424
        // with the default.
        float posVal = Mathf.Sign(offset) * Mathf.Pow(Mathf.Abs(offset), Mathf.Lerp(posPow, 1, Mathf.Pow(1 - Mathf.Clamp01(Mathf.Abs(offset)), 2)));
        // Only cards within one step of the middle follow verticalSlide, weighted by (1 -
        // |offset|) squared; the push along z grows with distance.
        t.localPosition = new Vector3(posVal * slideAmount, Mathf.Pow(1 - Mathf.Clamp01(Mathf.Abs(offset)), 2) * verticalSlide, Mathf.Abs(posVal) * pushAmount);
        
        float rotVal = Mathf.Sign(offset) * Mathf.Pow(Mathf.Abs(offset), Mathf.Lerp(rotPow, 1, Mathf.Pow(1 - Mathf.Clamp01(Mathf.Abs(offset)), 2)));
        t.rotation = Quaternion.Euler(0,rotVal * rotateAmount,0);

        float scaleVal = Mathf.Sign(offset) * Mathf.Pow(Mathf.Abs(offset), Mathf.Lerp(scalePow, 1, Mathf.Pow(1 - Mathf.Clamp01(Mathf.Abs(offset)), 2)));
        // With the default scaleAmount of 1, a card one step away has scale 0; the cardPush term
        // shrinks only cards near the middle.
        t.localScale = Vector3.one * Mathf.Max(0, 1 - Mathf.Abs(scaleVal) * scaleAmount) * Mathf.Lerp(1, 0.95f, (1 - Mathf.Clamp01(Mathf.Abs(offset))) * cardPush);
    }

    public void LoadCurrentLevel()
    {
        // Skips the pull gesture: Update eases the card down toward -600 and loads targetID once
        // it passes -519.
        menuState = MenuState.LoadLevel;
        velocityHorizontal = 0;
        moveMode = MoveMode.None;
    }

    public void FocusNextLevel()
    {
        velocityHorizontal = 0;
        moveMode = MoveMode.None;
        targetID = Mathf.Clamp(targetID + 1, 0, cards.Length - 1);
        
    }

    public void FocusPrevLevel()
    {
        velocityHorizontal = 0;
        moveMode = MoveMode.None;
        targetID = Mathf.Clamp(targetID - 1, 0, cards.Length - 1);
    }
}
