/*
 * Runs one grid piece as a per-frame state machine. The controller or the piece sets Status, and
 * Update dispatches on it. Each starting handler first moves Status to an in-progress value so it
 * runs only once, then starts an iTween animation. The animation's OnComplete callback sets a
 * finished state, and that handler returns the piece to Yes and usually asks
 * BunTableController.Instance to check its column. Type, TargetPosition and TargetBun are shared
 * with the controller, and Empty marks a cell that must be refilled.
 */
using System;
using System.Collections;
using UnityEngine;

public class SpriteBun : MonoBehaviour
{
    public float EXCHANGE_TIME = 0.25f;

    // 元素位置
    private int col;
    private int row;
    /// <summary>
    /// Column count of the grid, which Index uses to flatten (Col, Row).
    /// </summary>
    private int totalCol;
    private int totalRow;
    // 元素宽度: 包含空隙.
    private float bunWidth;
    /// <summary>
    /// Set on every frame the piece is not in Yes. The first Yes frame after that snaps the
    /// transform to the controller's cell position and clears the flag.
    /// </summary>
    private bool isCheckSelf;
    /// <summary>
    /// Remembers the direction of the last shakeMe call, so OnShakeCompleted knows whether to shake
    /// a row or a column.
    /// </summary>
    private bool isFourHor;

    // 元素的原始大小
    private Vector3 bunNormalScale;
    private Vector3 cornerNormalScale;
    // 角标
    private tk2dSprite cornerSprite;
    // 元素
    private tk2dSprite bunSprite;
    //对比元素!!..
    private SpriteBun targetBun;
    /// <summary>
    /// Indexes Const.ImageSetting to pick the face sprite. Empty means the cell is vacant and will
    /// be refilled by the fall step.
    /// </summary>
    private BunType bunType;
    private GameObject fruitBomb;
    /// <summary>
    /// Explosion object created by DestroyBun. It is not parented to this piece, so DestroyBunChild
    /// leaves it alone.
    /// </summary>
    private GameObject bombPartical;
    private tk2dSprite bunEffectFloor;

    // 元素的原始位置
    private Vector3 originalPosition = new Vector3(0, 0, 0);

    // 元素要到达的位置 暂用于重新生成到原始位置
    private Vector3 targetPosition = new Vector3(0, 0, 0);

    // 角标
    private BunSubFace subFace = BunSubFace.NoFace;

    private BunEffect bunEffect = BunEffect.Normal;

    // 当前状态.
    private BunState bunStatus = BunState.Born;

    public SpriteBun(int col, int row)
    {
        this.col = col;
        this.row = row;
    }

    /// <summary>
    /// Row-major index. For example, with TotalCol 8, Col 3 and Row 2 it gives 3 + 2 × 8 = 19.
    /// </summary>
    public int Index
    {
        get { return (Col + (Row * TotalCol)); }
    }

    public int Col
    {
        get { return col; }
        set { col = value; }
    }

    public int Row
    {
        get { return row; }
        set { row = value; }
    }

    public int TotalCol
    {
        get { return totalCol; }
        set { totalCol = value; }
    }

    public int TotalRow
    {
        get { return totalRow; }
        set { totalRow = value; }
    }

    public float BunWidth
    {
        get { return bunWidth; }
        set { bunWidth = value; }
    }

    public bool IsCheckSelf
    {
        get { return isCheckSelf; }
        set { isCheckSelf = value; }
    }

    public bool IsFourHor
    {
        get { return isFourHor; }
        set { isFourHor = value; }
    }

    /// <summary>
    /// For example, Col 3 and Row 2 give "Bun-col-3-row-2".
    /// </summary>
    public string Name
    {
        get { return "Bun-col-" + Col + "-row-" + Row; }
    }

    public tk2dSprite CornerSprite
    {
        get { return cornerSprite; }
        set { cornerSprite = value; }
    }

    public tk2dSprite BunSprite
    {
        get { return bunSprite; }
        set { bunSprite = value; }
    }

    public Vector3 TargetPosition
    {
        get { return targetPosition; }
        set { targetPosition = value; }
    }

    public SpriteBun TargetBun
    {
        get { return targetBun; }
        set { targetBun = value; }
    }
    public BunSubFace SubFace
    {
        get { return subFace; }
        set { subFace = value; }
    }

    public BunType Type
    {
        get { return bunType; }
        set { bunType = value; }
    }

    public BunEffect Effect
    {
        get { return bunEffect; }
        set { bunEffect = value; }
    }

    public BunState Status
    {
        get { return bunStatus; }
        set { bunStatus = value; }
    }

    public GameObject FruitBomb
    {
        get { return fruitBomb; }
        set { fruitBomb = value; }
    }

    public GameObject BombPartical
    {
        get { return bombPartical; }
        set { bombPartical = value; }
    }

    public tk2dSprite BunEffectFloor
    {
        get { return bunEffectFloor; }
        set { bunEffectFloor = value; }
    }

    //
    // 方法
    //

    private void Awake()
    {
    }

    /// <summary>
    /// Adds a BoxCollider only when the object has none. The x extent is multiplied by 2.025 and
    /// copied to y, so the box is square, and its z extent is set to 20.
    /// </summary>
    private void Start()
    {
        if (null == collider)
        {
            BoxCollider boxC = gameObject.AddComponent<BoxCollider>();
            boxC.center = new Vector3(0, 0, 0);
            Vector3 v = boxC.extents;
            v.x *= 2.025f;
            v.y = v.x;
            v.z = 20;
            boxC.extents = v;
        }
    }

    /// <summary>
    /// In-progress states such as Exchanging, Falling, Dieing, Rebuilding, Gathering and ReBorning
    /// have no case. The piece idles in them until an iTween callback sets the next state.
    /// </summary>
    private void Update()
    {
        if (Status != BunState.Yes)
        {
            isCheckSelf = true;
        }
        switch (Status)
        {
            case BunState.Yes:
                if (isCheckSelf)
                {
                    gameObject.transform.position = BunTableController.Instance.GetPosByXy(Col, Row);
                    isCheckSelf = false;
                }
                break;

            case BunState.Born:
                OnBunBorn();
                break;

            case BunState.ReBorn:
                OnReborn();
                break;

            case BunState.ReBorned:
                OnReborned();
                break;

            case BunState.Exchage:
                OnExchange();
                break;

            case BunState.Exchaged:
                OnExchanged();
                break;

            case BunState.ReExchang:
                OnReExchange();
                break;

            case BunState.Die:
                OnBunDie();
                break;

            case BunState.Died:
                OnBunDied();
                break;

            case BunState.Fall:
                OnFall();
                break;

            case BunState.Falled:
                OnFalled();
                break;

            case BunState.Gather:
                OnGather();
                break;

            case BunState.Gathered:
                OnGathered();
                break;

            case BunState.Rebuild:
                OnRebuild();
                break;

            case BunState.Rebuilded:
                OnRebuilded();
                break;
        }
    }

    /// <summary>
    /// Captures the resting scales before any animation changes them. Later animations restore to
    /// these values, so this must run before any of them.
    /// </summary>
    private void OnBunBorn()
    {
        bunNormalScale = gameObject.transform.localScale;
        cornerNormalScale = CornerSprite.scale;
        changeBun2dtkFaceByName(Const.ImageSetting[(int)bunType]);
        // An empty name hides the corner sprite.
        changeBunCornerFaceByName(string.Empty);
        Status = BunState.Yes;
        Effect = BunEffect.Normal;

        // 出生要消除
        BunTableController.Instance.CheckAndScore(Col);
    }

    /// <summary>
    /// Gives the piece a new random type and corner face. Scale is reset because the piece may
    /// still be shrunk from dying or gathering. Status becomes ReBorning first so this handler does
    /// not run again while the 0.3 s move plays. NewOnCompleted then sets ReBorned.
    /// </summary>
    private void OnReborn()
    {
        Type = BunTableController.Instance.getRandomBunType();
        SubFace = BunTableController.Instance.getRandomSubFace(Type);
        Status = BunState.ReBorning;
        changeBun2dtkFaceByName(Const.ImageSetting[(int)bunType]);
        string picName = Const.CornerImage[(int)SubFace];
        changeBunCornerFaceByName(picName);

        gameObject.transform.localScale = bunNormalScale;
        // Adds a flame child only for bomb types.
        AddEffect();

        // 改变到目标位置
        NewToPosition(0.3f, this, TargetPosition);
    }

    private void OnReborned()
    {
        Status = BunState.Yes;
        BunTableController.Instance.CheckAndScore(Col);
    }

    /// <summary>
    /// Performs a one-way swap toward TargetBun in 0.25 s. ExchangeOnCompleted sets Exchaged, and
    /// OnExchanged then asks the controller to look for a match.
    /// </summary>
    private void OnExchange()
    {
        Status = BunState.Exchanging;
        ExchangeWithPosition(0.25f, this, TargetBun, true);
    }

    private void OnExchanged()
    {
        Status = BunState.Yes;

        // 找兄弟
        BunTableController.Instance.FindBrother(this);
    }

    /// <summary>
    /// Goes to TargetBun and back in 0.5 s. Its completion also sets Exchaged, so FindBrother runs
    /// after a swap-back too.
    /// </summary>
    private void OnReExchange()
    {
        Status = BunState.Exchanging;
        ExchangeWithPosition(0.5f, this, TargetBun, false);
    }

    /// <summary>
    /// A piece holding a type slides to TargetPosition in 0.3 s. MoveOnCompleted sets Falled, and
    /// OnFalled returns to Yes and checks the column.
    /// </summary>
    private void OnFall()
    {
        Status = BunState.Falling;

        // 如果第一行全是空 则直接创建新元素
        if (Type == BunType.Empty)
        {
            // Lets the controller refill the column, then this piece is reborn with a random type.
            BunTableController.Instance.FallBunInColumn(Col);
            Status = BunState.ReBorn;
        }
        else
        {
            // 有落下
            MoveToPosition(0.3f, this, TargetPosition);
        }
    }

    private void OnFalled()
    {
        Status = BunState.Yes;
        BunTableController.Instance.CheckAndScore(Col);
    }

    /// <summary>
    /// Shrinks the piece to 0.0001 over Const.TimeByRemoveBun. The full chain is Die, Dieing, Died,
    /// then Fall with type Empty, so OnFall takes its reborn branch.
    /// </summary>
    private void OnBunDie()
    {
        Effect = BunEffect.Normal;
        Status = BunState.Dieing;
        DestroyBun(this, 0.0001f, Const.TimeByRemoveBun);
    }

    /// <summary>
    /// Overwrites the Unknown type set by DestroyBunCompleted with Empty, which OnFall depends on.
    /// </summary>
    private void OnBunDied()
    {
        Status = BunState.Fall;
        Type = BunType.Empty;
        // 查分数
        BunTableController.Instance.CheckAndScore(Col);
    }

    /// <summary>
    /// Shrinks the piece, swaps its face, then grows it back. It ends in Yes without a column
    /// check.
    /// </summary>
    private void OnRebuild()
    {
        Status = BunState.Rebuilding;
        ShrinkBun();
    }

    private void OnRebuilded()
    {
        Status = BunState.Yes;
    }

    /// <summary>
    /// Moves the piece to TargetPosition. On completion it is made invisible back in its own cell
    /// and marked Empty. OnGathered then sends it to Fall, so it is refilled.
    /// </summary>
    private void OnGather()
    {
        Status = BunState.Gathering;
        GatherTo();
    }

    private void OnGathered()
    {
        Status = BunState.Fall;
        Type = BunType.Empty;
        BunTableController.Instance.CheckAndScore(Col);
    }

    //
    // 元素方法
    //

    public void changeBun2dtkFaceByName(string imageName)
    {
        if (null == BunSprite)
        {
            BunSprite = gameObject.GetComponent<tk2dSprite>();
        }
        if (null != BunSprite)
        {
            BunSprite.SwitchCollectionAndSprite(BunSprite.collection, BunSprite.GetSpriteIdByName(imageName));
        }
        BunSprite.color = new Color(255, 255, 255, 254);
    }

    /// <summary>
    /// A null or empty name hides the corner by zero alpha instead of switching sprites. Nothing
    /// happens when CornerSprite is unset.
    /// </summary>
    public void changeBunCornerFaceByName(string imageName)
    {
        if (null != CornerSprite)
        {
            if (null == imageName || imageName.Equals(string.Empty))
            {
                CornerSprite.color = new Color(255, 255, 255, 0);
            }
            else
            {
                CornerSprite.SwitchCollectionAndSprite(CornerSprite.collection, CornerSprite.GetSpriteIdByName(imageName));
                CornerSprite.color = new Color(255, 255, 255, 254);
            }
        }
    }

    // 往返
    private Vector3[] getOncePath(SpriteBun me, SpriteBun target)
    {
        Vector3 start = me.transform.position;
        Vector3 end = target.transform.position;
        Vector3[] paths = new Vector3[3];
        paths[0] = start;
        paths[1] = (start + end) / 2;
        paths[2] = end;
        return paths;
    }

    /// <summary>
    /// Builds the one-way path and then retraces it. The five points are start, middle, end, middle
    /// and start, so the piece ends where it began.
    /// </summary>
    private Vector3[] getTwicePath(SpriteBun me, SpriteBun target)
    {
        Vector3 start = me.transform.position;
        Vector3 end = target.transform.position;
        Vector3[] paths = new Vector3[5];
        paths[0] = start;
        paths[1] = (start + end) / 2;
        paths[2] = end;
        paths[3] = paths[1];
        paths[4] = start;
        return paths;
    }

    /// <summary>
    /// Callers pass this as me. The piece is stretched along the axis of motion while it moves. A
    /// same-column swap is vertical, so the piece becomes narrower (0.8) and taller (1.18); a
    /// sideways swap does the reverse.
    /// </summary>
    private void ExchangeWithPosition(float time, SpriteBun me, SpriteBun target, bool isSuccess)
    {
        Vector3[] paths = null;
        if (isSuccess)
        {
            paths = getOncePath(me, target);
        }
        else
        {
            paths = getTwicePath(me, target);
        }

        //同列
        if (me.Col == target.Col)
        {
            me.transform.localScale = new Vector3(bunNormalScale.x * 0.8f, bunNormalScale.y * 1.18f, bunNormalScale.z);
        }
        else
        {
            me.transform.localScale = new Vector3(bunNormalScale.x * 1.18f, bunNormalScale.y * 0.8f, bunNormalScale.z);
        }

        Hashtable move = new Hashtable();
        move.Add("Time", time);
        move.Add("LoopType", iTween.LoopType.none);
        move.Add("EaseType", iTween.EaseType.linear);
        move.Add("OnComplete", "ExchangeOnCompleted");
        move.Add("OnCompleteTarget", gameObject);
        move.Add("OnCompleteParams", me.transform.gameObject);
        move.Add("path", paths);
        iTween.MoveTo(me.transform.gameObject, move);
    }

    /// <summary>
    /// Both the swap and the swap-back end here, so the normal scale is restored in either case.
    /// </summary>
    private void ExchangeOnCompleted(GameObject go)
    {
        Status = BunState.Exchaged;
        transform.localScale = bunNormalScale;
    }

    // 掉落动画
    private void MoveToPosition(float duration, SpriteBun me, Vector3 target)
    {
        // A fall is always stretched vertically, because it stays inside a column.
        Vector3 from = me.transform.position;
        Vector3 to = target;
        Vector3[] paths = new Vector3[3];
        paths[0] = from;
        paths[1] = (from + to) / 2;
        paths[2] = to;
        me.transform.localScale = new Vector3(bunNormalScale.x * 0.8f, bunNormalScale.y * 1.18f, bunNormalScale.z);

        Hashtable move = new Hashtable();
        move.Add("Time", duration);
        move.Add("LoopType", iTween.LoopType.none);
        move.Add("EaseType", iTween.EaseType.linear);
        move.Add("OnComplete", "MoveOnCompleted");
        move.Add("OnCompleteTarget", gameObject);
        move.Add("OnCompleteParams", me.transform.gameObject);
        move.Add("path", paths);
        iTween.MoveTo(me.transform.gameObject, move);
    }

    private void MoveOnCompleted(GameObject go)
    {
        Status = BunState.Falled;
        transform.localScale = bunNormalScale;
    }

    private void OnFallComplete()
    {
        transform.localScale = bunNormalScale;
    }

    //
    // 重生位置
    //
    private void NewToPosition(float time, SpriteBun me, Vector3 target)
    {
        Vector3 from = me.transform.position;
        Vector3 to = target;
        Vector3[] paths = new Vector3[3];
        paths[0] = from;
        paths[1] = (from + to) / 2;
        paths[2] = to;
        me.transform.localScale = new Vector3(bunNormalScale.x * 1.2f, bunNormalScale.y * 1.2f, bunNormalScale.z);

        Hashtable move = new Hashtable();
        move.Add("Time", time);
        move.Add("LoopType", iTween.LoopType.none);
        move.Add("EaseType", iTween.EaseType.linear);
        move.Add("OnComplete", "NewOnCompleted");
        move.Add("OnCompleteTarget", gameObject);
        move.Add("OnCompleteParams", me.transform.gameObject);
        move.Add("path", paths);
        iTween.MoveTo(me.transform.gameObject, move);
    }

    private void NewOnCompleted(GameObject go)
    {
        Status = BunState.ReBorned;
        transform.localScale = bunNormalScale;
    }

    //
    // 变换动画
    //
    public void ShrinkBun()
    {
        Status = BunState.Rebuilding;

        Hashtable shake = new Hashtable();
        shake.Add("Time", 0.125f);
        shake.Add("LoopType", iTween.LoopType.none);
        shake.Add("EaseType", iTween.EaseType.easeInCubic);
        shake.Add("OnComplete", "AmplifyBun");
        shake.Add("OnCompleteTarget", gameObject);
        shake.Add("Scale", new Vector3(0.0001f, 0.0001f, 0.0001f));
        iTween.ScaleTo(gameObject, shake);
    }

    /// <summary>
    /// Swaps the face while the piece is tiny, so the change is hidden. It then grows back to the
    /// scale captured at birth.
    /// </summary>
    public void AmplifyBun()
    {
        changeBun2dtkFaceByName(Const.ImageSetting[(int)bunType]);
        Hashtable shake = new Hashtable();
        shake.Add("Time", 0.125f);
        shake.Add("LoopType", iTween.LoopType.none);
        shake.Add("EaseType", iTween.EaseType.easeInCubic);
        shake.Add("OnComplete", "OnRebuildComplete");
        shake.Add("OnCompleteTarget", gameObject);
        shake.Add("Scale", new Vector3(bunNormalScale.x, bunNormalScale.y, bunNormalScale.z));
        iTween.ScaleTo(gameObject, shake);
    }

    public void OnRebuildComplete()
    {
        Status = BunState.Rebuilded;
    }

    //
    // 归结
    //
    public void GatherTo()
    {
        // Saved so OnGatherComplete can return the invisible piece to its own cell after it
        // reaches the target.
        originalPosition = transform.position;

        Vector3 from = transform.position;
        Vector3 to = TargetPosition;
        Vector3[] paths = new Vector3[3];
        paths[0] = from;
        paths[1] = (from + to) / 2;
        paths[2] = to;

        Hashtable move = new Hashtable();
        move.Add("Time", 0.5f);
        move.Add("LoopType", iTween.LoopType.none);
        move.Add("EaseType", iTween.EaseType.linear);
        move.Add("OnComplete", "OnGatherComplete");
        move.Add("OnCompleteTarget", gameObject);
        move.Add("OnCompleteParams", gameObject.transform.gameObject);
        move.Add("path", paths);
        iTween.MoveTo(gameObject.transform.gameObject, move);
    }

    public void OnGatherComplete()
    {
        transform.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);
        transform.position = originalPosition;
        Status = BunState.Gathered;
        Type = BunType.Empty;
    }

    // 毁灭

    private void DestroyBun(SpriteBun bun, float scale, float time)
    {
        if (null == bun)
        {
            return;
        }
        try
        {
            GameObject prefab = BunTableController.Instance.fruitBombs[Const.Fruits.IndexOf(Type)];
            BombPartical = (GameObject)GameObject.Instantiate(prefab);
            BombPartical.transform.position = bun.transform.position;
            BombPartical.transform.position += new Vector3(0, 0, -3);
            BombPartical.transform.localScale = transform.localScale;
            BombPartical.SetActive(true);
        }
        catch (Exception)
        {
        }

        Hashtable remove = new Hashtable();
        remove.Add("Time", time);
        remove.Add("LoopType", iTween.LoopType.none);
        remove.Add("EaseType", iTween.EaseType.easeInCubic);
        remove.Add("OnComplete", "DestroyBunCompleted");
        remove.Add("OnCompleteTarget", gameObject);
        remove.Add("OnCompleteParams", bun.gameObject);
        remove.Add("Scale", new Vector3(scale, scale, scale));
        iTween.ScaleTo(bun.gameObject, remove);
    }

    /// <summary>
    /// Removes every child object, such as a flame added by AddEffect. Type becomes Unknown until
    /// OnBunDied sets it to Empty.
    /// </summary>
    private void DestroyBunCompleted(GameObject go)
    {
        DestroyBunChild();
        Status = BunState.Died;
        Type = BunType.Unknown;
    }

    private void DestroyBunChild()
    {
        foreach (Transform child in gameObject.transform)
        {
            Destroy(child.gameObject);
        }
    }

    //
    // 提示
    //
    public void ShowTip()
    {
        // Sways toward TargetBun without reaching it. halfForm is a quarter of the way, so from
        // (0,0,0) toward (4,0,0) it is (1,0,0). The pingPong loop runs until StopTip.
        Vector3 from = transform.position;
        Vector3 to = TargetBun.transform.position;
        Vector3 halfForm = (from + (from + to) / 2) / 2;
        originalPosition = from;

        Vector3[] paths = new Vector3[3];
        paths[0] = from;
        paths[1] = (from + halfForm) / 2;
        paths[2] = halfForm;

        Hashtable move = new Hashtable();
        move.Add("Time", 0.5f);
        move.Add("LoopType", iTween.LoopType.pingPong);
        move.Add("EaseType", iTween.EaseType.linear);
        move.Add("path", paths);
        iTween.MoveTo(gameObject.transform.gameObject, move);
    }

    public void StopTip()
    {
        // Puts back the position saved by ShowTip, then stops the tween on this object.
        transform.position = originalPosition;
        iTween.Stop(gameObject);
    }

    /// <summary>
    /// Pulses the piece's x and y scale up by 1.2 in a pingPong loop with z fixed at 1. It takes
    /// 0.5 s per leg for a T shape and 0.2 s for five; other effects keep time at 0.
    /// </summary>
    public void ShowHello()
    {
        Vector3 scale = transform.localScale;
        Hashtable move = new Hashtable();
        float time = 0f;

        switch (Effect)
        {
            case BunEffect.Bombo_T_Shape:
                time = 0.5f;
                break;

            case BunEffect.Bombo_Five:
                time = 0.2f;
                break;
        }

        move.Add("Time", time);
        move.Add("LoopType", iTween.LoopType.pingPong);
        move.Add("EaseType", iTween.EaseType.linear);
        move.Add("Scale", new Vector3(scale.x * 1.2f, scale.y * 1.2f, 1f));
        iTween.ScaleTo(gameObject, move);
    }

    /// <summary>
    /// Shakes the piece by 5 units on x when isLR is true and on y otherwise, for 0.7 s. The caller
    /// names the completion method, such as OnShakeCompleted or OnShakeCompletedDie, which receives
    /// isLast.
    /// </summary>
    public void shakeMe(bool isLR, bool isLast, string onComplete)
    {
        IsFourHor = isLR;
        Vector3 amount = new Vector3();
        if (isLR)
        {
            amount = new Vector3(5, 0, 0);
        }
        else
        {
            amount = new Vector3(0, 5, 0);
        }

        Hashtable shake = new Hashtable();
        shake.Add("Time", 0.7f);
        shake.Add("LoopType", iTween.LoopType.none);
        shake.Add("Amount", amount);
        shake.Add("OnComplete", onComplete);
        shake.Add("OnCompleteTarget", gameObject);
        shake.Add("OnCompleteParams", isLast);
        iTween.ShakePosition(gameObject, shake);
    }

    /// <summary>
    /// Sends its Row for a horizontal shake and its Col otherwise, with -1 in the other argument.
    /// </summary>
    private void OnShakeCompleted(bool isLast)
    {
        if (IsFourHor)
        {
            // 摇四横
            BunTableController.Instance.FourShake(-1, Row);
        }
        else
        {
            // 摇四竖
            BunTableController.Instance.FourShake(Col, -1);
        }
    }

    /// <summary>
    /// Plays the controller's shake sound, then sets Die so OnBunDie runs on the next Update.
    /// </summary>
    private void OnShakeCompletedDie(bool isLast)
    {
        BunTableController.Instance.Sound3X3Shake();
        Status = BunState.Die;
    }

    //
    // 特效
    //
    public void AddEffect()
    {
        switch (Type)
        {
            case BunType.BombCross:
            case BunType.Bomb3H3V:
            case BunType.BomboXX:
                GameObject prefab = Resources.Load("Flame") as GameObject;
                GameObject bm = (GameObject)GameObject.Instantiate(prefab);
                bm.transform.position = transform.position;
                bm.transform.position += new Vector3(0, 0, 1);
                bm.transform.parent = gameObject.transform;
                bm.transform.localScale = transform.localScale;
                bm.SetActive(true);
                break;
        }
    }

    //
    // 背景框 切换
    //
    public void SetBackFloorActive(bool active)
    {
        BunEffectFloor.gameObject.SetActive(active);
    }

    /// <summary>
    /// Falls back to this object's tk2dSprite when no floor sprite is set. An empty name becomes
    /// "bun_empty", and the floor is placed at the piece's position with z raised by 2.
    /// </summary>
    private void SetBunBackFloor(string imageName)
    {
        if (null == BunEffectFloor)
        {
            BunEffectFloor = gameObject.GetComponent<tk2dSprite>();
        }
        if (null != BunEffectFloor)
        {
            if (imageName.Equals(string.Empty))
            {
                imageName = "bun_empty";
            }
            if (null == imageName)
            {
                BunEffectFloor.color = new Color(255, 255, 255, 0);
            }
            else
            {
                Vector3 v = gameObject.transform.position;
                BunEffectFloor.transform.position = new Vector3(v.x, v.y, v.z + 2);
                BunEffectFloor.SwitchCollectionAndSprite(BunEffectFloor.collection, BunEffectFloor.GetSpriteIdByName(imageName));
                BunEffectFloor.color = new Color(255, 255, 255, 254);
            }
        }
    }
}
