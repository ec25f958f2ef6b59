/*
 * Steps one of four named obstacle animations (snake, girotine, miira, rock) through numbered
 * states on a timer and swaps which child image is visible at each step. Start reads the object's
 * own name to pick the child images, the starting state and a start offset. Update adds frame time
 * to a counter that begins at that offset and calls switch_gimmick each time the counter passes
 * moveTime. Every frame Update also recomputes moveTime from GameManager.Score, so steps come
 * faster as the score rises. switch_gimmick applies the per-name state rules, hides the old image,
 * shows the new one and plays a step sound.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GimmickControl : MonoBehaviour
{
    /// <summary>
    /// This is a score threshold, not a time. From this score on, Update takes the interval from
    /// mostDifficultTimeArr instead of walking difficultyDict.
    /// </summary>
    private const float MOST_DIFFICULT_TIME = 200f;

    //スコア別に変化する時間差分 この差分で基本時間を割る
    private Dictionary<int, float> difficultyDict = new Dictionary<int, float>{ { 0, 1.2f }, { 20, 0.8f }, { 40, 1f }, { 60, 0.6f }, { 80, 0.8f }, { 100, 0.5f }, { 120, 0.6f }, { 140, 0.4f }, { 200, 0.3f } };
    /// <summary>
    /// Used only once the score reaches 200, so the index (Score - 140) % 2 is always 0 or 1. Score
    /// 200 gives 60 % 2 = 0 and a 0.3 s interval; score 201 gives 61 % 2 = 1 and 0.4 s.
    /// </summary>
    private float[] mostDifficultTimeArr = new float[] { 0.3f, 0.4f };

    //各ギミック別で変化する時間 先にこの時間を付加しておいたほうがいい
    private Dictionary<string, float> startTimeDict = new Dictionary<string, float>
    {
        { "snake", -1f },
        { "girotine", -0.8f },
        { "miira", 0.2f },
        { "rock", 0.4f },
    };

    /// <summary>
    /// Starting value of the step counter, taken from startTimeDict. A negative offset delays the
    /// first step: snake at -1 waits moveTime + 1 s. A positive one shortens it: rock at 0.4 waits
    /// moveTime - 0.4 s.
    /// </summary>
    private float startTime;

    //各段階での時間（時間が高いと速い）
    private float moveTime;
    /// <summary>
    /// Kept equal to moveTime at the end of every Update. switch_gimmick copies it back into
    /// moveTime when miira or rock enters state 1.
    /// </summary>
    private float nowMoveTime;
    //開始後の時間
    private float time;

    //全ギミックに共通の各変数
    public int state; //1～5の状態をいれる こちらを操作
    public bool isDamage;   // この変数でダメージが起きたことを外部クラスへ渡す
    /// <summary>
    /// Setting stopFlag or isGameOver freezes the step counter in Update, as GameManager.pause and
    /// systemPause do. The interval is still recomputed while frozen.
    /// </summary>
    public bool stopFlag;
    public bool isGameOver;

    //片足ギミック用と岩ギミック用
    private bool direction; //どちら向きに移動しているか 0で左から右へ 1左へ

    //ギミックの見た目
    GameObject gimmick1;
    GameObject gimmick2;
    GameObject gimmick3;
    GameObject gimmick4;
    GameObject gimmick5;
    GameObject gimmick6;

    /// <summary>
    /// The image currently shown. oldGimmick keeps the image that was shown before it, so
    /// switch_gimmick can hide that image before showing the new one.
    /// </summary>
    GameObject nowGimmick;
    GameObject oldGimmick;

    //Monoeyeが反応するコンポーネント1
    GameObject GameManagerObj;
    /// <summary>
    /// Found through the object tagged MainCamera. Its Score sets the step interval, and its pause
    /// and systemPause flags stop the counter.
    /// </summary>
    GameManager gamemanager;

    // Use this for initialization
    void Start()
    {

        // Start needs a MainCamera-tagged object that carries GameManager, and this object's name
        // must match one of the four branches below. Any other name leaves the image fields unset.
        GameManagerObj = GameObject.FindWithTag("MainCamera").gameObject;
        gamemanager = GameManagerObj.GetComponent<GameManager>();


        //ここにギミック見た目ごとのパラメータを各々セット
        //蛇
        if (this.gameObject.name == "snake")
        {
            //ギミック見た目で必要な数だけgameObject*で取る
            //gimmick1には移動終着点の画像をいれます
            gimmick1 = this.transform.FindChild("snake1").gameObject;
            gimmick2 = this.transform.FindChild("snake2").gameObject;
            gimmick3 = this.transform.FindChild("snake3").gameObject;
            gimmick4 = this.transform.FindChild("snake4").gameObject;

            //上記ギミック配置場所を歩くので、現在の場所を一時的に保存する変数 ここを共通化して使う
            oldGimmick = gimmick1; //今居る場所を gimmick1 つまり移動終着点の画像で指定
            //基本的には使わない変数 各部分で切り替える（初期から使うため、ここも一応定正義）
            nowGimmick = gimmick1;

            //定数
            //状態 
            //初期状態は何もしていないので1
            state = 1;
            //開始時間差分を設定 負の数（経過時間は正になっているので、- とお思いきや＋にするとギミックによってそれはないはずなので、初期状態では無作為に必ず動き始める。）
            startTime = startTimeDict[this.name];
            //時間 ギミックによっては基本時間に時間をまして調整するものもある これらは不要
            moveTime = difficultyDict.First().Value;
            //時間かかるやつ用
            //snake用 片足が動くときに使う
            direction = true;
        }
        else if (this.gameObject.name == "girotine")
        {
            gimmick1 = this.transform.FindChild("girotine1").gameObject;
            gimmick2 = this.transform.FindChild("girotine2").gameObject;
            gimmick3 = this.transform.FindChild("girotine3").gameObject;
            gimmick4 = this.transform.FindChild("girotine4").gameObject;
            oldGimmick = gimmick1;
            nowGimmick = gimmick1;
            state = 1;
            startTime = startTimeDict[this.name];
            moveTime = difficultyDict.First().Value;
            //snake用 片足が動くときに使う
            direction = true;
        }
        else if (this.gameObject.name == "miira")
        {
            gimmick1 = this.transform.FindChild("miira1").gameObject;
            gimmick2 = this.transform.FindChild("miira2").gameObject;
            gimmick3 = this.transform.FindChild("miira3").gameObject;
            gimmick4 = this.transform.FindChild("miira4").gameObject;
            // gimmick5 looks up the same child as gimmick1, so miira shows the same image in state
            // 5 and in state 1.
            gimmick5 = this.transform.FindChild("miira1").gameObject;//5～7 5が表示ありとき
            gimmick6 = this.transform.FindChild("miira_empty").gameObject;//表示なしとき
            // miira starts in state 2, so its first step goes to 3.
            oldGimmick = gimmick2;
            nowGimmick = gimmick2;
            state = 2;
            startTime = startTimeDict[this.name];
            moveTime = difficultyDict.First().Value;
            //miira用 次の状態に移動するときの方向
            direction = true;
        }
        else if (this.gameObject.name == "rock")
        {
            //rockはsnakeと似ていますが
            //5番目は移動終着点画像 おそいときは 6つめのgimmick6が1～4の間に表示されるって感じです
            gimmick1 = this.transform.FindChild("rock1").gameObject;
            gimmick2 = this.transform.FindChild("rock2").gameObject;
            gimmick3 = this.transform.FindChild("rock3").gameObject;
            gimmick4 = this.transform.FindChild("rock4").gameObject;
            gimmick5 = this.transform.FindChild("rock5").gameObject;
            gimmick6 = this.transform.FindChild("rock_empty").gameObject;
            // rock also starts at 2 and then cycles 3, 4, 5, 6, 1, 2. States 5 and 6 show rock5
            // and rock_empty.
            oldGimmick = gimmick2;
            nowGimmick = gimmick2;
            state = 2;
            startTime = startTimeDict[this.name];
            moveTime = difficultyDict.First().Value;
            direction = true;
        }

        //いったん全部off 
        GameManager.ObjectOff(gimmick1);
        GameManager.ObjectOff(gimmick2);
        GameManager.ObjectOff(gimmick3);
        GameManager.ObjectOff(gimmick4);
        if (this.gameObject.name == "rock" || this.gameObject.name == "girotine")
        {
            GameManager.ObjectOff(gimmick4);
            if (this.gameObject.name == "rock")
            {
                GameManager.ObjectOff(gimmick5);
            }
        }
  
        //状態servecondで分岐して見た目決めて on
        GameManager.ObjectOn(nowGimmick);

        //時間
        nowMoveTime = moveTime;

        //野外部からの反映 
        isDamage = false;
        isGameOver = false;

        //経過時間
        time = startTime;
        stopFlag = false;
    }

    //時間チェンジ用 メソッド
    private float GetRandomMoveTime()
    {
        // With int arguments Random.Range leaves out the upper bound, so the result is one of 0.1,
        // 0.2 … 1.0 seconds.
        return 0.1f * Random.Range(1, 11); //0.1～1.0
    }

    // Update is called once per frame
    void Update()
    {
        //停止する場合のフラグ
        if (!isGameOver && !stopFlag && !gamemanager.pause && !gamemanager.systemPause)
        {
            //時間の経過 経過時間Update
            time += Time.deltaTime;

            //経過時間が 待機時間を越えたら
            if (time > moveTime)
            {
                //状態を1プラス
                switch_gimmick();

                //経過時間の初期化
                time = 0;
            }
        }

        //難易度を受け取る
        float difficultyDenominator = 1f;

        // From here on the code runs every frame, even while the counter above is frozen.
        int now_score = gamemanager.Score;

        //トータルのスコアが200以上なら別の処理に
        if (now_score >= MOST_DIFFICULT_TIME)
        {
            difficultyDenominator = mostDifficultTimeArr[(gamemanager.Score - 140) % 2];
        }
        else
        {
            //DictionaryのForeach
            KeyValuePair<int, float> beforeKeyValue = difficultyDict.First();
            // Walks the entries in enumeration order and keeps in beforeKeyValue the last entry
            // whose key the score has reached. The first entry, and every entry whose key is above
            // the score, write beforeKeyValue's value. In the listed order, score 10 ends at 1.2,
            // score 50 at 1.0 (from key 40) and score 150 at 0.4 (from key 140, written when key
            // 200 is checked).
            foreach (KeyValuePair<int, float> pair in difficultyDict)
            {
                //1よりベースのScoreが小さかったら、最初のデフォルトを使う これは1回のみのはず
                if (now_score < pair.Key || pair.Key == difficultyDict.First().Key)
                {
                    difficultyDenominator = beforeKeyValue.Value;
                }
                else
                {
                    beforeKeyValue = pair;
                }
            }
        }

        ///それぞれのタグと時間を取得して差分を決める
        if (this.gameObject.name == "snake")
        {
            // The chosen value becomes the wait in seconds between steps, so a higher score gives
            // a shorter wait.
            moveTime = difficultyDenominator;
        }
        else if (this.gameObject.name == "girotine")
        {
            moveTime = difficultyDenominator;
        }
        else if (this.gameObject.name == "miira")
        {
            // While miira or rock shows its hidden image (gimmick6), the random wait set on
            // entering state 6 is kept and not overwritten here.
            if (nowGimmick != gimmick6)
            {
                moveTime = difficultyDenominator;
            }
        }
        else if (this.gameObject.name == "rock")
        {
            if (nowGimmick != gimmick6)
            {
                moveTime = difficultyDenominator;
            }
        }

        //ランダムの時間指定いらないし入れない!
        nowMoveTime = moveTime;
    }

    /// <summary>
    /// Changes only the alpha of the object's CanvasRenderer and keeps its colour. If the object
    /// has no CanvasRenderer, GetColor is called on null.
    /// </summary>
    private void set_color(GameObject gObject, float alpha)
    {
        CanvasRenderer renderer = gObject.GetComponent<CanvasRenderer>();
        Color color = renderer.GetColor();
        color.a = alpha;
        renderer.SetColor(color);
    }

    /// <summary>
    /// Lets other code fade whichever image this gimmick is showing at the moment.
    /// </summary>
    public void setColor(float alpha)
    {
        set_color(nowGimmick, alpha);
    }

    //1プラスする状態を変化させる（引数はステート） 
    //最後は、とって 自分は1周したことになる。自分は戻りたいので、戻る（フラッグを使って）処理になる。
    //目に見える部分はオンオフで画像を切り替える
    private void switch_gimmick()
    {
        //自分専用処理
        if (this.gameObject.name != "rock")
        {     //方向フラグがtrueのとき足し算
            // The resulting sequences are: snake 1, 2, 3, 4 and back to 1. girotine climbs to 4,
            // counts down to 1, then climbs again. miira, in its own block below, runs 1 to 6 and
            // wraps. rock, in the else branch, also runs 1 to 6 and wraps.
            if (direction)
            {
                //蛇以外 単純に足し算
                if (this.gameObject.name != "miira")
                {
                    state = state + 1;
                }

                //それ用に行きと帰りの定義を変えて
                //蛇の最後の状態へ行くためのif文
                if (this.gameObject.name == "snake" && state == 5 && state == 5)
                {
                    // snake wraps from 5 to 1 here, so the state == 5 check further down never
                    // fires for it.
                    state = 1;
                }

                //虹の最後の状態へ行くためのif文
                if (this.gameObject.name == "girotine" && state == 4)
                {
                    // At 4, girotine turns around. The else branch then counts it down one state
                    // per step.
                    direction = false;

                    //4になったら、3に戻してください

                }

                if (state == 5)
                {
                    direction = false;
                    //5になったら、4に戻してください

                }

            }
            else
            {
                //通常は1回分戻る
                //蛇、虹以外は単純に足し算
                if (this.gameObject.name != "miira")
                {
                    state = state - 1;

                    //stateが1になったらもう一つ戻らずに1（最初）に戻ったのちに, numを足していきます。
                    if (state == 1)
                    {
                        // Reaching 1 on the way down turns girotine forward again. The next step
                        // goes 1 to 2, so 1 is shown once per round trip.
                        direction = true;
                    }
                }
            }

            //ここは別処理
            if (this.gameObject.name == "miira")
            {
                //誤差の問題で、  足/引  戻る/進む の切り替えはしない
                //追記
                //周期性の問題により 数字の低い順に進むようにして、帰りは足すものにしますが最後が1になったら帰りと発想を切り替え始めの１に戻るような処理
                state = state + 1;

                //目を開けてください
                if (state == 7)
                {
                    state = 1;
                }
            }
        }
        //岩用処理 ギミック
        else
        {
            //岩　丸見えの次は、最初に戻る
            if (state == 6)
            {
                //最初に戻す
                state = 1;
            }
            else
            {
                //通常は1回分戻る
                state = state + 1;
            }
        }

        // Each case saves the image being left in oldGimmick before choosing the new one, so the
        // off/on pair below hides exactly that image.
        switch (state)
        {
            case 1:
                oldGimmick = nowGimmick;
                nowGimmick = gimmick1;
                //初めの状態になった時に（具体的には1）を読んだ段階で、ランダムに時間を決める
                //難易度調整したいやつは除く
                if (this.name == "miira" || this.name == "rock")
                {
                    // For miira and rock this ends the random wait of state 6. Here nowMoveTime
                    // still holds the value Update copied from moveTime. On the next frame Update
                    // replaces moveTime with the score-based interval, because gimmick6 is no
                    // longer shown.
                    moveTime = nowMoveTime; //前回の時間をいれる
                }
                break;
            case 2:
                oldGimmick = nowGimmick;
                nowGimmick = gimmick2;
                break;
            case 3:
                oldGimmick = nowGimmick;
                nowGimmick = gimmick3;
                break;
            case 4:
                oldGimmick = nowGimmick;
                nowGimmick = gimmick4;
                break;
            case 5:
                oldGimmick = nowGimmick;
                nowGimmick = gimmick5;
                break;
            case 6:
                oldGimmick = nowGimmick;
                nowGimmick = gimmick6;

                //初めの状態になった時に読んだ段階で、ランダムに時間を決める　ギミックで処理変える
                if (this.name == "miira" || this.name == "rock")
                {
                    // Entering the hidden state gives miira and rock a random wait between 0.1 and
                    // 1.0 s. Update leaves that wait alone until the state changes.
                    moveTime = GetRandomMoveTime();
                }
                break;
            default:
                break;
        }

        // If turning the images off or on throws, the exception is caught and logged together with
        // the state and the name of the image being left.
        try
        {
            GameManager.ObjectOff(oldGimmick);
            GameManager.ObjectOn(nowGimmick);
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
            Debug.Log(state);
            Debug.Log(oldGimmick.name);
        }

        //移動音
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE((int)SoundManager.SESoundData.SE.SE_Sound_37);
    }
}
