/*
 * Moves the player character through numbered states. States 1 to 4 show chara1 to chara4. States
 * 5 and 6 show chara5 with its arm images: state 6 animates a timed grab, and state 5 holds the
 * result. State 0 is the three-throw sequence that plays after a treasure is carried back to state
 * 1. Two optional buttons call PushLeft to advance and PushRight to retreat. Update times the grab
 * and throw sequences and then calls SwitchState, which shows and hides the children for the
 * current state. Public flags and nowArm report progress to other code. Outside code sets
 * isDamage, stopFlag and isGameOver to reset or freeze the player.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
    //ボタン時に戻す時間
    private const float GETTIME = 0.5f;
    //切り替え時間
    private float SWITCHTIME = 0.4f;
    //タイマーのポイント
    private float POINTTIME = 0.1f;

    //状態 ここで変更 
    public int state;
    //これにより 状態を切り替える isDamageがTrueになるとすべて初期化（呼び出し側）
    public bool isDamage;
    //ストップ中か
    public bool stopFlag;
    //ゲームオーバーすべて
    public bool isGameOver;

    //キャラクター+Arm+BagIcon
    GameObject Child1;
    GameObject Child2;//+HituziBagIcon
    GameObject Child3;//+TanukiBagIcon
    GameObject Child4;//+KumaBagIcon
    GameObject Child5;
    GameObject Child1Arm1;
    GameObject Child1Arm2;
    GameObject Child1Bag1;
    GameObject Child1Bag2;

    GameObject ChildBagChara2;
    GameObject ChildBagChara3;
    GameObject ChildBagChara4;

    GameObject arm0;
    GameObject arm1;
    GameObject arm2;
    GameObject arm3;

    //システムボタンを登録 30コン
    public GameObject edit_goButtonLeft;        //反映させるcontroller（左向きに足す）
    public GameObject edit_goButtonRight;       //反映させるcontroller（右向きに引く）

    //使わない可能性
    private ButtonGamePlay controllButtonLeft;
    private ButtonGamePlay controllButtonRight;

    /// <summary>
    /// Set by PushLeft on reaching state 6. Cleared when the grab finishes or when PushRight
    /// cancels it. While it is set, Update times the grab and skips the throw branch.
    /// </summary>
    private bool gettingFlag;
    /// <summary>
    /// Raised when a grab completes. Only PushRight's cancel and init clear it; delivering the
    /// treasure at state 1 leaves it set.
    /// </summary>
    public bool getFlag;//呼び出し側が物を取ったかどうか見れる
    /// <summary>
    /// Counts up while gettingFlag is set. Once it goes past GETTIME (0.5 s), Update ends the grab.
    /// </summary>
    private float gettingTime; //ボタンを取るボタンを押した後、0.3秒で表示状態を戻すための時間
    /// <summary>
    /// Decides whether SwitchState swaps the bag images, and lets PushRight step from 2 down to 1.
    /// The delivery at state 1 clears it.
    /// </summary>
    public bool treasureFlag; //宝物を取った判定
    public bool throwFlag; //何かが ライフルから放たれたことを保持し、外部ライフルへ渡す フラグ false判定
    //処理中のステータス 
    private bool throwingFlag;//投げてる中
    private int throwingNum;//射撃を担当するために算出するセットカウント
    /// <summary>
    /// init and Initialize do not reset it, unlike throwingNum. The achievement is reported only
    /// when it reaches exactly 100.
    /// </summary>
    public int throwingNumTotal { get; set; } //射撃を担当するトータルスコア

    //タマ
    private bool pointFlag;//オーナー権
    /// <summary>
    /// Time spent in the state-6 arm animation. SwitchState sets it back to 0 in any state other
    /// than 5 or 6, and finishing a grab resets it too.
    /// </summary>
    private float spriteTime;//アニメーションの時間
    /// <summary>
    /// Time within the current throw. It runs up to 1.6 s (four SWITCHTIME slices of 0.4 s) and
    /// then goes back to 0 for the next throw.
    /// </summary>
    private float throwingTime;//当たり判定の時間

    private int count; //tamaを投げるのは3回なのでそれのカウント
    //コンポーネント
    public GameObject nowPlayer; //ChildBagChara1～4
    public GameObject nowBag; //CameraMaincharaBag１～4
    private GameObject oldPlayer;
    private GameObject oldBag;
    /// <summary>
    /// The arm image other code uses for hit checks. init sets arm1, state 5 sets arm2, and state 6
    /// sets the frame being shown.
    /// </summary>
    public GameObject nowArm; //CameraMaincharaarm あたり判定時の
    //アイテム取ったフラグ
    public bool lastScoreFlag;
    GameManager gamemanager;

    // Use this for initialization
    void Start()
    {
        gamemanager = GameObject.FindWithTag("MainCamera").GetComponent<GameManager>();

        // Dims every descendant first. set_color skips children that have no CanvasRenderer.
        SetAllChildrenAlpha(this.transform, GameManager.ALPHA_INACTIVE);

        Child1 = this.transform.FindChild("chara1").gameObject;
        Child2 = this.gameObject.transform.FindChild("chara2").gameObject;
        Child3 = this.gameObject.transform.FindChild("chara3").gameObject;
        Child4 = this.gameObject.transform.FindChild("chara4").gameObject;
        Child5 = this.gameObject.transform.FindChild("chara5").gameObject;

        Child1Arm1 = Child1.gameObject.transform.FindChild("arm1").gameObject;
        Child1Arm2 = Child1.gameObject.transform.FindChild("arm2").gameObject;
        Child1Bag1 = Child1.gameObject.transform.FindChild("bag1").gameObject;
        Child1Bag2 = Child1.gameObject.transform.FindChild("bag2").gameObject;

        ChildBagChara2 = Child2.gameObject.transform.FindChild("chara2_bag").gameObject;
        ChildBagChara3 = Child3.gameObject.transform.FindChild("chara3_bag").gameObject;
        ChildBagChara4 = Child4.gameObject.transform.FindChild("chara4_bag").gameObject;

        arm0 = Child5.gameObject.transform.FindChild("arm0").gameObject;
        arm1 = Child5.gameObject.transform.FindChild("arm1").gameObject;
        arm2 = Child5.gameObject.transform.FindChild("arm2").gameObject;
        arm3 = Child5.gameObject.transform.FindChild("arm3").gameObject;
        arm0.SetActive(false);

        //30コン
        //取るボタンを押したときのコルーチン
        if (edit_goButtonLeft != null)
        {
            // Both buttons are optional. If a button is missing, or has no ButtonGamePlay, that
            // direction gets no input. PushLeft and PushRight are not blocked by pause, stopFlag
            // or isGameOver; only Update checks those.
            controllButtonLeft = edit_goButtonLeft.GetComponent<ButtonGamePlay>();
            if (controllButtonLeft != null)
            {
                controllButtonLeft.SetButtonExecution(PushLeft);//Doorへの処理追加
            }
        }

        //取るボタンを押したときのコルーチン
        if (edit_goButtonRight != null)
        {
            controllButtonRight = edit_goButtonRight.GetComponent<ButtonGamePlay>();
            if (controllButtonRight != null)
            {
                controllButtonRight.SetButtonExecution(PushRight);//Doorへの処理追加
            }
        }

        // Runs last because init shows and hides the children looked up above.
        Initialize();
    }

    /// <summary>
    /// Works depth-first through every level under trs. trs itself is not changed.
    /// </summary>
    private void SetAllChildrenAlpha(Transform trs, float value)
    {
        for (int i = 0; i < trs.childCount; ++i)
        {
            Transform child = trs.GetChild(i);
            set_color(child.gameObject, value);
            SetAllChildrenAlpha(child, value);
        }
    }

    //初期化処理
    private void init()
    {
        //状態を戻す 各色
        GameManager.ObjectOn(Child1);
        // Resets to state 1 with only chara1 and its first arm showing. init does not touch
        // isGameOver, so a damage reset from Update keeps a game-over state.
        GameManager.ObjectOff(Child2);
        GameManager.ObjectOff(Child3);
        GameManager.ObjectOff(Child4);
        GameManager.ObjectOff(Child5);

        GameManager.ObjectOn(Child1Arm1);
        GameManager.ObjectOff(Child1Arm2);
        GameManager.ObjectOff(Child1Bag1);
        GameManager.ObjectOff(Child1Bag2);
        
        GameManager.ObjectOff(arm1);
        GameManager.ObjectOff(arm2);
        GameManager.ObjectOff(arm3);
        GameManager.ObjectOff(ChildBagChara2);
        GameManager.ObjectOff(ChildBagChara3);
        GameManager.ObjectOff(ChildBagChara4);

        //ここで移動前後を初期化 最初に出す
        nowPlayer = Child1;
        //各色戦闘腕
        nowBag = arm1;
        nowArm = arm1;

        //空にしたCharacterを enmtyで初期化 上でいれているので要らない そのために一応保持
        //現在
        oldPlayer = Child1;
        oldBag = arm1;

        //定数
        //状態 最初は1で初期化する
        state = 1;
        isDamage = false; //これで状態を初期化
        gettingFlag = false; //取るボタンが押されたフラグ #24
        getFlag = false; //取ったフラグ #24
        gettingTime = 0; //ボタンを取るボタンを押した後、0.3秒で表示状態を戻すためのもう１つ変数 #24 
        stopFlag = false;//ストップフラグ追加
        treasureFlag = false; //宝物を取ったフラグをオフ

        //投げるフラグ
        throwFlag = false; //何かが ライフルから放たれたことを保持し、外部ライフルへ渡す フラグ false判定
        throwingFlag = false; //処理中のステータス
        throwingNum = 0; //射撃を担当するために算出するセットカウント
        throwingTime = 0; //当たり判定を行う時間タマを表示するために表示時間のマネージメント
        count = 0; //タマのカウント
        //投げる変数
        spriteTime = 0f;
        pointFlag = false; //たまを飛ばす場合に設定して制御
        lastScoreFlag = false; //アイテムゲット
    }

    //Mainのisgameoverから呼ばれる変数
    public void Initialize()
    {
        init();
        // This adds the isGameOver reset that init leaves out, so calling Initialize after a game
        // over lets Update run again.
        isGameOver = false; //ゲームオーバーで戻すフラグ
    }

    //A~の透明度設定 #24　透明度の設定
    private void set_color(GameObject gObject, float alpha)
    {
        CanvasRenderer renderer = gObject.GetComponent<CanvasRenderer>();
        if (renderer != null)
        {
            Color color = renderer.GetColor();
            color.a = alpha;
            renderer.SetColor(color);
        }
    }

    // Update is called once per frame
    void Update()
    {
        //停止条件がない場合に通す
        if (!isGameOver && !stopFlag && !gamemanager.pause)
        {
            //外部からの呼び出し
            //ダメージの化がTureだったらコンストラクタで値をセットする
            if (isDamage)
            {
                // init clears isDamage, so one damage signal resets the player once.
                init();
            }

            //取るボタンが押されたら #24なので
            if (gettingFlag)
            {
                //ボタンが押されたタイミングでgettingTime　足していく 
                gettingTime += Time.deltaTime;

                //経過時間が0.3秒経つなら すべて！初期化する #24
                if (gettingTime > GETTIME)
                {
                    // When the grab time runs out, the player falls to state 5 with getFlag and
                    // treasureFlag raised.
                    gettingFlag = false; //ボタンとったフラグ = Falseにして戻す #24
                    spriteTime = 0; //状態を切り替えたら戻してあげる #24
                    gettingTime = 0;

                    getFlag = true; //取れたフラグ #24
                    treasureFlag = true; //宝物を取れた！全体的なフラグ #24
                    state = 5;
                }
            }
            else if (throwingFlag)
            {
                // While throwing, state is forced to 0 every frame. SwitchState then keeps chara1
                // shown and leaves chara1's arm and bag images to the time slices below.
                throwingTime += Time.deltaTime;
                //投げている間はコンポーネント初期化してあげる
                state = 0;

                //投げ時間に達した場合に、投げるtrue
                if (throwingTime > POINTTIME && pointFlag)
                {
                    //現在の射撃を確認し
                    if (count == 2)
                    {
                        // count starts at 0, so count 2 is the third and last throw.
                        lastScoreFlag = true; 
                    }
                    else
                    {
                        lastScoreFlag = false;
                    }

                    // Raised once per throw, 0.1 s in, because pointFlag is cleared here. In this
                    // class only init sets throwFlag back to false.
                    throwFlag = true; //点数系に連動してWeponElでの処理を行う tama初期化
                    pointFlag = false;
                }

                //第1区画開始から終了時刻までの時間差分
                if (throwingTime <= SWITCHTIME)
                {
                    // In each throw arm1/bag1 show for the first 0.8 s (two SWITCHTIME slices) and
                    // arm2/bag2 for the next 0.8 s.
                    GameManager.ObjectOn(Child1Arm1);
                    GameManager.ObjectOff(Child1Arm2);
                    GameManager.ObjectOn(Child1Bag1);
                    GameManager.ObjectOff(Child1Bag2);
                }
                //次の区画
                else if (throwingTime <= SWITCHTIME * 2)
                {
                    GameManager.ObjectOn(Child1Arm1);
                    GameManager.ObjectOff(Child1Arm2);
                    GameManager.ObjectOn(Child1Bag1);
                    GameManager.ObjectOff(Child1Bag2);
                }
                //次の区画
                else if (throwingTime <= SWITCHTIME * 3)
                {
                    GameManager.ObjectOff(Child1Arm1);
                    GameManager.ObjectOn(Child1Arm2);
                    GameManager.ObjectOff(Child1Bag1);
                    GameManager.ObjectOn(Child1Bag2);
                }
                //次の区画
                else if (throwingTime <= SWITCHTIME * 4)
                {
                    GameManager.ObjectOff(Child1Arm1);
                    GameManager.ObjectOn(Child1Arm2);
                    GameManager.ObjectOff(Child1Bag1);
                    GameManager.ObjectOn(Child1Bag2);
                }
                else
                {
                    //範囲外の場合は (処理は終了する）

                    //カウントを１つ増やす
                    count = count + 1;

                    //ポイントを初期化
                    pointFlag = true;
                    // After 1.6 s the throw ends. count goes up and pointFlag is set again, so the
                    // next throw raises throwFlag again at 0.1 s.
                    throwingTime = 0;
                }
                //あたり判定 3回終えたらオフ一周する
                if (count >= 3)
                {
                    // After three throws (about 4.8 s) the player is back in state 1 with chara1's
                    // first arm, and throwing stops.
                    state = 1;
                    count = 0;
                    GameManager.ObjectOn(Child1Arm1);
                    GameManager.ObjectOff(Child1Arm2);
                    GameManager.ObjectOff(Child1Bag1);
                    GameManager.ObjectOff(Child1Bag2);

                    //3回目のたまの終了時刻が終わったらあたり判定をなしにする
                    //タマを出すポイント あたりを出して当てたら3回やるなど考えられるためのもの
                    pointFlag = false;
                    //投げて表示を終わったらcoroutine　フラグを回収する
                    throwingFlag = false;

                }
            }

            //アニメーションが正常に切り替わっていなかったため、入れた処理
            //state別の処理を別の関数に記述
            SwitchState();
        }
    }

    //の状態を切り替える
    private void SwitchState()
    {
        //状態に応じて切り替える
        switch (state)
        {
            // In state 0 the bag stays as it is and nowPlayer points at chara1. The throw code in
            // Update controls chara1's arm and bag images meanwhile.
            case 0:
                //古い状態の取得
                oldPlayer = nowPlayer;
                nowPlayer = Child1;

                oldBag = nowBag;
                //最初の状態を表示の設定
                break;
            case 1:
                //古い状態の取得
                oldPlayer = nowPlayer;
                nowPlayer = Child1;

                oldBag = nowBag;
                nowBag = Child1;
                //最初の状態を表示 
                GameManager.ObjectOff(oldBag);
                GameManager.ObjectOn(Child1Arm1);
                break;
            case 2:
                //古い状態の取得
                oldPlayer = nowPlayer;
                nowPlayer = Child2;

                oldBag = nowBag;
                nowBag = ChildBagChara2;
                break;
            case 3:
                //古い状態の取得
                oldPlayer = nowPlayer;
                nowPlayer = Child3;

                oldBag = nowBag;
                nowBag = ChildBagChara3;
                break;
            case 4:
                //古い状態の取得
                oldPlayer = nowPlayer;
                nowPlayer = Child4;

                oldBag = nowBag;
                nowBag = ChildBagChara4;
                break;
            case 5: //物を取る状態のとき
                //古い状態の取得
                oldPlayer = nowPlayer;
                // State 5 holds the middle arm frame steady and reports it in nowArm for hit
                // checks.
                nowPlayer = Child5;

                GameManager.ObjectOff(arm1);
                GameManager.ObjectOn(arm2);
                GameManager.ObjectOff(arm3);

                nowArm = arm2; //当たり判定を外部参照する
                //カバンを変更して、これで指定された物を返すようにする
                oldBag = nowBag;
                nowBag = Child5;//最初から切り替えている
                break;
            case 6: //５の状態からボタンを押すと、0.5秒コルーチンでこの処理レーン（各）を呼び出し動かすようにする
                    //古い状態の取得
                oldPlayer = nowPlayer;
                nowPlayer = Child5;//-最初から切り替えている

                //コンポーネント内で過ぎた時間を加算
                spriteTime = spriteTime + Time.deltaTime;


                //0.5秒もっと分解すれば、写真の表示数不要
                if (spriteTime <= GETTIME / 3f)
                {
                    // The 0.5 s grab is split into thirds: arm1 up to about 0.167 s, arm2 up to
                    // about 0.333 s, then arm3 until Update ends the grab.
                    GameManager.ObjectOn(arm1);
                    GameManager.ObjectOff(arm2);
                    GameManager.ObjectOff(arm3);
                    //当たり判定外部で使うやつ
                    nowArm = arm1;
                }
                else if (spriteTime <= GETTIME * 2f / 3f)
                {
                    GameManager.ObjectOff(arm1);
                    GameManager.ObjectOn(arm2);
                    GameManager.ObjectOff(arm3);
                    //当たり判定外部で使うやつ
                    nowArm = arm2;
                }
                else
                {
                    //最後の状態
                    GameManager.ObjectOff(arm1);
                    GameManager.ObjectOff(arm2);
                    GameManager.ObjectOn(arm3);
                    //当たり判定外部で使うやつ
                    nowArm = arm3;
                }

                break;
            default:
                break;
        }

        //0と1以外の
        if (state != 0 && state != 1) {
            //すべて状態を解除して初期化
            GameManager.ObjectOff(Child1Arm1);
            // Outside states 0 and 1, chara1's arm and bag images are turned off so they do not
            // show alongside another character.
            GameManager.ObjectOff(Child1Arm2);
            GameManager.ObjectOff(Child1Bag1);
            GameManager.ObjectOff(Child1Bag2);
        }

        //手を使う(状態が6)ときを除く
        if (state != 6 && state != 5)
        {
            //すべて状態を解除して初期化
            GameManager.ObjectOff(arm2);
            //アームの写真を表示するために用意した処理
            spriteTime = 0;
        }

        //２つ前のgimmickのステータスを初期化してオフ
        GameManager.ObjectOff(oldPlayer);
        //現在のgimmickのステータスをオン
        GameManager.ObjectOn(nowPlayer);
        // state指定がいるのは、>treasure　前ではエラーになるため　もしくは初期化が足らない
        if (treasureFlag)
        {
            //２つ前のcoreを初期化してオフ
            GameManager.ObjectOff(oldBag);
            //現在のcoreをオン
            GameManager.ObjectOn(nowBag);
        }
    }


    //30コン : 右方向へ移動
    private void PushLeft()
    {
        // Each press moves one state forward. Reaching 6 starts the timed grab and sets
        // lastScoreFlag. Pressing again at 6 keeps state 6 and does not reset gettingTime.
        state++;

        //最大値の制御
        if ((state) >= 6)
        {
            state = 6;     //[6を超えたら、6に戻す
            lastScoreFlag = true;
            gettingFlag = true; //右 宝物 #24
        }
    }

    //30コン : 左方向へ移動
    private void PushRight()
    {
        //2の状態で 
        if (state != 2 || (state == 2 && treasureFlag))
        {
            // Without treasureFlag the player cannot step back from 2 to 1. With it, the step to 1
            // is what starts a delivery below.
            state--;
        }

        //5の状態でギミックが来た場合
        if (state == 5 && gettingFlag)
        {
            // Retreating during a grab (6 down to 5 while gettingFlag is set) cancels the grab and
            // lands on state 4.
            state = 4; //[4が減ったら、状態は[4に戻す
            gettingFlag = false; //左ボタンを押したら戻す#24
            gettingTime = 0; //左ボタンを押したタイミングで、gettingTimeを戻す#24
            getFlag = false; //左ボタンを押したら物は消える #24
        }

        //4の状態の場合は判定
        if (state == 4)
        {
            //脚の情報を0へ状態を戻す
            GameManager.ObjectOff(arm0);
            GameManager.ObjectOff(arm1);
            GameManager.ObjectOff(arm2);
            GameManager.ObjectOff(arm3);
        }

        if (state == 1)
        {
            //脚の情報をすべて初期化
            GameManager.ObjectOff(ChildBagChara2);
        }

        //1よりも下がらないように制限
        if (state <= 1)
        {
            //[1を下回ったら、状態は[1に戻す
            state = 1;

            //貯めた宝物をもっていたら ライフルで当たり判定カウント up
            if (treasureFlag) 
            {
                // Returning to 1 with a treasure counts one delivery and starts the three-throw
                // sequence in Update. treasureFlag is cleared, so the same treasure is counted
                // once.
                throwingNum++;
                throwingNumTotal++;
                if (throwingNumTotal == 100)
                {
                    SingletonMonoBehaviour<SolbevioLoginAchievement>.Instance.ReportProgress(SolbevioAchievement.SolbevioAchievementKey.AchievementKey_ReturnToEntrance100Num_SeitouhaHunter);
                }
                throwingFlag = true;　　//投げるフラグを立ち上げて,処理中のステータス consrtcor外で処理をさせる
                pointFlag = true; //当たり判定を顕在化
                treasureFlag = false; //状態を戻す
            }
        }

    }

}
