/*
 * Controls a time-stop item's look and timers. When idle the item sits at 0.15 alpha. ShowSelf
 * shows it fully for DISAPPEARTIME (3 s). Once other code sets getFlag, Update starts the
 * FlushStart coroutine, loops a sound and, after STOPTIME (6 s), clears getFlag and ends the
 * flashing. The coroutine toggles the effect and text every 300 ms until FlushStop clears isFlush.
 * timeStopRate rises by 20 with each ShowSelf and is reset to currentScore + 20 when a stop ends.
 * IsWorking reports whether a stop is running.
 */
using UnityEngine;
using System.Collections;
using System.Diagnostics;

public class TimeStopItem : MonoBehaviour
{
    private const int FLUSH_INTERVAL       = 300;       //ミリ秒
    private const int TIME_STOP_RATE_STEP  = 20;

    private readonly float ALPHA_ACTIVE   = 1f;
    private readonly float ALPHA_INACTIVE = 0.15f;

    public int currentScore;               //現在のスコア
    public bool showFlag;                     //初期化時はfalse
    public bool getFlag;
    private float measureTime;

    private float measureGetTime;

    public bool isDamage;

    public bool stopFlag;

    private bool isFlush;

    public int timeStopRate = 10;

    public TimeStopItem() {
    }
     
    private float DISAPPEARTIME = 3f; //消失するまでの時間
    private float STOPTIME = 6f; //停止するまでの時間

    private GameObject effectObj;//エフェクト描画用
    private GameObject stopTextObj;//エフェクト描画用

    //Monoeyeが反応するコンポーネント1
    GameObject GameManagerObj;
    GameManager gamemanager;

    // Use this for initialization Monoとかに参照されるアイテムの全体の見えの設定
    void Start()
    {
        GameManagerObj = GameObject.FindWithTag("MainCamera").gameObject;
        gamemanager = GameManagerObj.GetComponent<GameManager>();

        //アイテムが出る判定
        effectObj = this.transform.FindChild("TimeStopItem_effect").gameObject;
        stopTextObj = this.transform.FindChild("time_is_stop").gameObject;
        // init runs after effectObj and stopTextObj are found, because its set_color call fades
        // those two objects as well.
        init(); //初期化
    }

    //外部で状態の初期化が必要になったときに呼び出す
    private void init()
    {
        //フラグの初期化
        showFlag = false;
        getFlag = false;
        measureTime = 0f;
        isDamage = false; //ダメージのフラグ
        stopFlag = false;//ストップフラグ追加
        measureGetTime = 0f;
        isFlush = false;

        //透明底
        set_color(ALPHA_INACTIVE);
    }

    //rgba 各透明度の設定
    private void set_color(GameObject gObject, float alpha)
    {
        CanvasRenderer renderer = gObject.GetComponent<CanvasRenderer>();
        Color color = renderer.GetColor();
        color.a = alpha;
        renderer.SetColor(color); //gameobj用の情報にして流す 他のとこに紐づく為にメソッド化すると楽
    }

    //ステートによって透明度を外部から制御するメソッド
    private void set_color(float alpha)
    {
        set_color(base.gameObject, alpha);
        set_color(effectObj, alpha);
        set_color(stopTextObj, alpha);
    }

    // Update is called once per frame
    void Update()
    {
        //ダメージがきたらfalseにして戻す
        if (isDamage)
        {
            // The damage reset runs before the pause check, so it takes effect even while paused.
            init();
        }

        //ゲームがポーズ中だったら処理をしない
        if (gamemanager.pause)
        {
            return;
        }

        //停止する場合のフラグ
        if (!stopFlag)
        {
            //false場合のときにアイテムを取ったやつらの処理
            if (!showFlag)
            {
                //フラッシュ中でなければ
                if (!isFlush)
                {
                    //消す
                    set_color(base.gameObject, ALPHA_INACTIVE);
                }   
                //経過時間の初期化
                measureTime = 0f;
            }
            //trueの場合
            else
            {
                //経過時間加算を行い
                measureTime += Time.deltaTime;

                //3秒消えない場合は
                if (measureTime >= DISAPPEARTIME)
                {
                    //ttunetoなのは 通した処理が一発限りではないから
                    showFlag = false;
                }
            }

            //時間停止アイテムが取れたらゲットフラグ
            if (getFlag)
            {

                //時間を計測 値の入れ方もありますが、これは止まりたいときだけ処理する
                measureGetTime += Time.deltaTime;

                //フラッシュの始まりの条件にならなかったときのため
                if (!isFlush)
                {
                    isFlush = true;

                    //透明度をdefaultに戻す(フラッシュを始めた最初はこれ)
                    //さっき入力欄に戻してあながなったので作った
                    set_color(ALPHA_ACTIVE);

                    //デバッグ用
                    UnityEngine.Debug.Log("!CoroutineStart");
                    // isFlush guards this call, so only one FlushStart runs per stop.
                    StartCoroutine(FlushStart()); //コルーチン処理でフラッシュスタート
                }

                if (!SingletonMonoBehaviour<SoundManager>.Instance.isPlaySE((int)SoundManager.SESoundData.SE.SE_BossBGM_Loop)) {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE((int)SoundManager.SESoundData.SE.SE_BossBGM_Loop);
                }

                //6秒間止まったら
                if (measureGetTime >= STOPTIME)
                {
                    //byGimmickのisStop具合を初期化
                    getFlag = false;
                    // When a stop ends, the rate is set from the current score rather than added
                    // to.
                    timeStopRate = currentScore + TIME_STOP_RATE_STEP;

                    //フラッシュ終わり ターンオフで、画像表示が戻る。
                    FlushStop();

                    measureGetTime = 0f;
                }
            }
        }
    }

    //呼び出すメソッド
    public void ShowSelf()
    {
        this.showFlag = true;
        set_color(base.gameObject, ALPHA_ACTIVE); //分ける意味ないけど、そのまま
        timeStopRate += TIME_STOP_RATE_STEP;
    }

    //スコアが10の固定値で増えていく仕様
    //アイテムが設置されているか定点観測
    //trueなら取得したことにする仕組みがある DII ★
    public bool IsWorking() {
        // measureGetTime is above zero only while a stop is being timed. init and the end of a
        // stop set it back to 0.
        return (measureGetTime != 0f);
    }

    //※コルーチン 動いてる部分
    IEnumerator FlushStart()
    {
        // Timed on real time with a Stopwatch and checked once per frame. The flashing does not
        // depend on Time.deltaTime and keeps toggling while gamemanager.pause holds Update's
        // timers.
        var sw = new Stopwatch();
        sw.Start();
        bool nowShow = true;//現在表示中

        //無限ループ
        while (true)
        {
            //コルーチン途中終了ができるのでその処理（FlushStop）を足さなくてもできる
            if (!isFlush)
            {
                //デバッグ用
                UnityEngine.Debug.Log("!CoroutineStop");
                // Leaving the loop dims the item, effect and text together, back to the idle look.
                set_color(ALPHA_INACTIVE); //フラッシュしてないので表示を消す。
                break;
            }

            //経過時間取った後に、書き
            if (sw.ElapsedMilliseconds < FLUSH_INTERVAL)
            {
                yield return 0; //処理を書かない場合は、待たない
                continue;
            }

            if (nowShow)
            {
                nowShow = false;
                set_color(stopTextObj, ALPHA_INACTIVE);
                set_color(effectObj, ALPHA_INACTIVE);
            }
            else
            {
                nowShow = true;
                set_color(stopTextObj, ALPHA_ACTIVE);
                set_color(effectObj, ALPHA_ACTIVE);
            }

            sw.Reset();
            sw.Start();
        }
    }

    //フラッシュの状態をターンオフ
    private void FlushStop()
    {
        //ターンオフ
        isFlush = false;
    }
}
