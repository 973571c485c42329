/*
 * Reads device and graphics information from Unity's SystemInfo the first time OnGUI runs. It
 * copies six values as strings into the shared Data instance, then writes a labelled readout into
 * the assigned UI Text, one entry per line. Every later OnGUI call returns at once, so both the
 * Data fields and the readout hold the values from that first pass.
 */
using UnityEngine;
using UnityEngine.UI;

// 获得设备信息
public class GetDeviceInfo : MonoBehaviour
{
    /// <summary>
    /// Receives the readout. It must be assigned in the Inspector, because OnGUI writes to it with
    /// no null check.
    /// </summary>
    public Text Text;

    public const string cfee_URL = "http://127.0.0.1/phpdemo/netb/t1/countFee.php";
    public const string uinfo_URL = "http://127.0.0.1/phpdemo/netb/t1/countUserInfo.php";
    public const string URL2 = "http://127.0.0.1/phpdemo/netb/t1/countFee.php?c_fee=2&c_adv=3&c_info=5";

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Starts at 1, so the first OnGUI call passes the check and raises it to 2, and every later
    /// call returns early. OnGUI can run several times per frame, so without this guard the Data
    /// writes and the string building would repeat all through the game.
    /// </summary>
    private int guiCallCount = 1;
    void OnGUI()
    {
        if (this.guiCallCount > 1)
        {
            return;
        }
        guiCallCount++;

        // Prefixing "" turns each value into a string for Data's fields. These are stored before
        // the on-screen text is built.
        Data.GetInstance().dev_idf = "" + SystemInfo.deviceUniqueIdentifier;
        Data.GetInstance().dev_mod = "" + SystemInfo.deviceModel;
        Data.GetInstance().dev_typ = "" + SystemInfo.deviceType.ToString();
        Data.GetInstance().dev_sys = "" + SystemInfo.operatingSystem;
        Data.GetInstance().dev_mem = "" + SystemInfo.systemMemorySize.ToString();
        Data.GetInstance().dev_gme = "" + SystemInfo.graphicsMemorySize;

        // The Text is cleared first so the readout replaces any text it held before instead of
        // being appended to it.
        Text.text = "";
        Text.text += "设备的详细信息";
        Text.text += "\n";
        //当前设备硬件模型
        Text.text += "设备模型: " + SystemInfo.deviceModel;
        Text.text += "\n";
        //当前设备名称
        Text.text += "设备名称: " + SystemInfo.deviceName;
        Text.text += "\n";
        //当前设备类型
        Text.text += "设备类型: " + SystemInfo.deviceType.ToString();
        Text.text += "\n";
        //当前设备标识符
        Text.text += "设备唯一标识符: " + SystemInfo.deviceUniqueIdentifier;
        Text.text += "\n";
        //是否支持纹理复制
        Text.text += "是否支持纹理复制: " + SystemInfo.copyTextureSupport;
        Text.text += "\n";
        //显卡ID号
        Text.text += "显卡ID: " + SystemInfo.graphicsDeviceID.ToString();
        Text.text += "\n";
        //显卡名称
        Text.text += "显卡名称: " + SystemInfo.graphicsDeviceName;
        Text.text += "\n";
        //显卡类型
        Text.text += "显卡类型: " + SystemInfo.graphicsDeviceType;
        Text.text += "\n";
        //显卡供应商
        Text.text += "显卡供应商: " + SystemInfo.graphicsDeviceVendor;
        Text.text += "\n";
        //显卡供应商ID
        Text.text += "显卡供应商ID: " + SystemInfo.graphicsDeviceVendorID.ToString();
        Text.text += "\n";
        //显卡版本号
        Text.text += "显卡版本号: " + SystemInfo.graphicsDeviceVersion;
        Text.text += "\n";
        //显存大小
        Text.text += "显存大小（单位:MB): " + SystemInfo.graphicsMemorySize;
        Text.text += "\n";
        //显卡是否支持多线程渲染
        Text.text += "显卡是否支持多线程渲染: " + SystemInfo.graphicsMultiThreaded.ToString();
        Text.text += "\n";
        //支持的沉浸目标数量
        Text.text += "支持的沉浸目标数量: " + SystemInfo.supportedRenderTargetCount.ToString();
        Text.text += "\n";
        //系统内存大小
        Text.text += "系统内存大小(单位:MB): " + SystemInfo.systemMemorySize.ToString();
        Text.text += "\n";
        Text.text += "操作系统: " + SystemInfo.operatingSystem;
        Text.text += "\n";
    }

}
