/*
 * Keeps one persistent instance reachable through shared: the first Awake claims it and survives
 * scene loads, and later copies destroy themselves at once. ParseVersion reads a main version
 * string and a dummy server version string from a version XML document and logs them.
 */
using System.Xml;
using UnityEngine;

public class DataTest : MonoBehaviour
{
    public static DataTest shared = null;

    string s_MainVersion_ = string.Empty;
    string s_DummyServerVersion_ = string.Empty;

    private void Awake()
    {
       if (shared == null)
        {
            shared = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            DestroyImmediate(this.gameObject);
            // Returning keeps a destroyed duplicate from running the rest of Awake.
            return;
        }
       
        // Turns off the GUI layout pass for this component's OnGUI.
        useGUILayout = false;
    }

    void Start()
    {

    }

    private void ParseVersion(XmlDocument _p_Root)
    {
        // main version
        s_MainVersion_ = XmlFunction.sGetAttribute(((_p_Root["IMSI_PINBALL_B_VERSION"])["Versions"]), "android", null);
        Debug.Log("Main ver: " + s_MainVersion_);

        // dummy serverversion
        s_DummyServerVersion_ = XmlFunction.sGetAttribute(((_p_Root["IMSI_PINBALL_B_VERSION"])["Versions"])["dummyserver"], "version", null);
        Debug.Log("DummyServer ver: " + s_DummyServerVersion_);
    }
}
