/*
 * Controls the background cell behind a piece. JuiceJet maps a fruit type to a splash sprite, and
 * juiceToWall shows it at full alpha and sets a flag. Update then calls juiceFadeOut each frame
 * until the alpha drops below zero. Update also finds the "SpriteBunBoard" child once it exists,
 * gives it the fruit_background sprite, and hides it when IsEmptyBackground is set.
 */
using System.Collections;
using UnityEngine;

// 元素框架
public class SpriteBunFrame : MonoBehaviour
{
    /// <summary>
    /// True while a splash is fading; juiceFadeOut clears it when the alpha runs out.
    /// </summary>
    private bool isJuiceFadeOut = false;
    private Color baseColorFrame;
    private Color baseColorBoard;

    private tk2dSprite myBoard;
    private tk2dSprite backFrame;
    private BunType fruitType;
    private bool isEmptyBackground = false;
    /// <summary>
    /// Remaining splash alpha, reset to 1 by juiceToWall and reduced each frame by juiceFadeOut.
    /// </summary>
    private float backAlpha = 1f;

    public tk2dSprite BackFrame
    {
        get { return backFrame; }
        set { backFrame = value; }
    }

    public BunType FruitType
    {
        get { return fruitType; }
        set { fruitType = value; }
    }

    public bool IsEmptyBackground
    {
        get { return isEmptyBackground; }
        set { isEmptyBackground = value; }
    }

    //
    // 方法
    //

    private void Start()
    {
        // Uses this object's own tk2dSprite when no BackFrame was assigned.
        if (null == backFrame)
        {
            backFrame = gameObject.GetComponent<tk2dSprite>();
        }
        baseColorFrame = backFrame.color;
    }

    private void Update()
    {
        if (isJuiceFadeOut)
        {
            juiceFadeOut();
        }
        // Retries the lookup every frame until the board child exists, then runs only once.
        // IsEmptyBackground is read only at that moment, so changing it later does not affect the
        // board.
        if (null == myBoard)
        {
            Transform board = gameObject.transform.Find("SpriteBunBoard");
            if (null != board)
            {
                myBoard = board.GetComponent<tk2dSprite>();
                myBoard.SwitchCollectionAndSprite(myBoard.collection, myBoard.GetSpriteIdByName("fruit_background"));
                baseColorBoard = myBoard.color;
                if (IsEmptyBackground)
                {
                    myBoard.color = new Color(255, 255, 255, 0);
                }
            }
        }
    }

    //
    // 背景方法
    //

    public void juiceToWall(string imageName)
    {
        if (BackFrame != null && null != BackFrame)
        {
            // Restarts the fade from full alpha, even if an earlier splash is still fading.
            isJuiceFadeOut = true;
            backAlpha = 1f;
            BackFrame.SwitchCollectionAndSprite(BackFrame.collection, BackFrame.GetSpriteIdByName(imageName));
            BackFrame.color = new Color(255, 255, 255, 255);
        }
    }

    public void juiceToWallCleanAll(string imageName)
    {
        StartCoroutine(this.juiceToWallClean(imageName));
    }

    /// <summary>
    /// Defers juiceToWall by one coroutine yield, so the splash starts on a later frame instead of
    /// inside the caller.
    /// </summary>
    public IEnumerator juiceToWallClean(string imageName)
    {
        yield return new WaitForSeconds(0f);
        juiceToWall(imageName);
    }

    /// <summary>
    /// Called by Update each frame of a fade. Alpha drops by elapsed seconds, so a splash fades in
    /// about one second at any frame rate, for example about 60 calls at 60 fps.
    /// </summary>
    public void juiceFadeOut()
    {
        if ((backAlpha -= Time.deltaTime) >= 0)
        {
            BackFrame.color = new Color(255, 255, 255, backAlpha);
        }
        else
        {
            BackFrame.color = new Color(255, 255, 255, 0);
            isJuiceFadeOut = false;
        }
    }

    public void JuiceJet(BunType type)
    {
        // Types not in Const.Fruits are ignored, as is a listed fruit that has no case below.
        if (Const.Fruits.Contains(type))
        {
            switch (type)
            {
                case BunType.Watermelon:
                    juiceToWall("watermelon_background");
                    break;

                case BunType.Apple:
                    juiceToWall("apple_background");
                    break;

                case BunType.Pear:
                    juiceToWall("pear_background");
                    break;

                case BunType.Grape:
                    juiceToWall("grape_background");
                    break;

                case BunType.Pitaya:
                    juiceToWall("pitaya_background");
                    break;

                case BunType.Strawberry:
                    juiceToWall("strawberry_background");
                    break;

                case BunType.Lemon:
                    juiceToWall("lemon_background");
                    break;

                case BunType.Orange:
                    juiceToWall("orange_background");
                    break;

                case BunType.Plum:
                    juiceToWall("plum_background");
                    break;

                case BunType.HamiMelon:
                    juiceToWall("hamimelon_background");
                    break;

                case BunType.Pomegranate:
                    juiceToWall("pomegranate_background");
                    break;

                case BunType.Cherry:
                    juiceToWall("cherry_background");
                    break;
            }
        }
    }
}
