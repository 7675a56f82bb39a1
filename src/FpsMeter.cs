/*
 * Measures frames per second in batches. ShowFps calls UpdateWork once per frame, and every
 * SampleMax frames the meter divides the frame count by the stopwatch time, stores the result and
 * restarts the stopwatch. ShowFps writes the latest value into the Text on its own object and
 * pauses the stopwatch while disabled.
 */
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;

public class FpsMeter
{
    private readonly Stopwatch m_stopwatch; //停表
    private double m_frameCount;            //统计帧率次数
    private double m_fpsResult;             //每1秒可以生成多少的数据
    
    public static readonly int SampleMax = 10;  //统计帧率基础（生成帧/FPS）

    public bool IsAtWork{
        get{ return m_stopwatch.IsRunning;}     //判断-停表是否正在执行
    }

    public double FPS{
        // Holds the last finished sample and stays 0 until the first ten frames are counted.
        get{ return m_fpsResult; }              //返回FPS数量(每1秒可以生成多少的数据)
    }

    public FpsMeter(){
        m_stopwatch = new Stopwatch();
        m_frameCount = 0;
        m_fpsResult = 0;
    }

    public void ResetWork(){
        m_stopwatch.Reset();                    //停表重置
        m_frameCount = 0;
    }

    public void StartWork(){
        if (!m_stopwatch.IsRunning){
            m_stopwatch.Start();
        }
    }

    public void UpdateWork(){
        ++m_frameCount;                         //帧数+1      
        if(m_frameCount >= SampleMax){          //如果统计帧率>=10
            StopWork();
            if(m_stopwatch.Elapsed.TotalSeconds > 0){
                // For example, 10 frames over 0.2 seconds give 50 FPS; a zero elapsed time keeps
                // the previous result.
                m_fpsResult = m_frameCount / m_stopwatch.Elapsed.TotalSeconds;
            }

            ResetWork();
            StartWork();
        }
    }

    public void StopWork(){
        if(m_stopwatch.IsRunning){              //如果停表正在执行
            m_stopwatch.Stop();
        }
    }
}

public class ShowFps : MonoBehaviour {
    private FpsMeter m_fpsMeter = new FpsMeter();//声明类FpsMeter,并调用构造函数进行初始化

    void Awake(){

    }

    void Start() {

    }

    void Update() {
        m_fpsMeter.UpdateWork();

        // Looks up the Text every frame, so this object needs a Text component; the value is shown
        // with one decimal place.
        gameObject.GetComponent<Text>().text = "FPS:" + m_fpsMeter.FPS.ToString("f1");//获取FPS数量
    }

    void OnEnable(){
        m_fpsMeter.StartWork();                         //若计时器未执行,计时器.Start();
    }

    void OnDisable(){
        m_fpsMeter.StopWork();                          //若计时器正在执行,计时器.Stop();
    }

}
