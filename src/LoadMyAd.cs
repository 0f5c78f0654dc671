/*
 * Shows a self-hosted ad image with a click-through link. Start skips everything if
 * Global.showMyAd is already set. Otherwise it wires both buttons and, when the network is
 * reachable, downloads a tab-separated ad list. A random enabled row supplies the URL and an image
 * name, which is loaded from Resources, a persisted file or the server. Any download error, an
 * empty match list, or no URL after 6 seconds ends in closeAd, which asks UICtrl to hide the ad.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.IO;

public class LoadMyAd:MonoBehaviour
{
    /// <summary>
    /// Shared by LoadTxt and LoadImg; each assigns a new request before yielding on it.
    /// </summary>
    WWW www;
    public Button img;
    public Button close;

    string url;
    string filePath;

    public UICtrl ui;


    public string fileUrl = "http://203.0.113.10/lv1/ball/";

    void Start()
    {

        if (Global.showMyAd)
        {
            ui.closeSelfAd();
            return;
        }
        close.onClick.AddListener(closeAd);
        img.onClick.AddListener(goUrl);
        if (GetNetWorkState())
        {
            StartCoroutine(LoadTxt());
            StartCoroutine(NetTimeOut());
        }
        else
        {
            closeAd();
        }
      

    }
    bool GetNetWorkState()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            
            return false;
        }
        else
        {
            return true;
        }
    }
     IEnumerator NetTimeOut()
    {
        yield return new WaitForSeconds(6);
        // url is set only once a matching row is chosen, so null here means no row was picked
        // within the 6-second window.
        if (url == null)
        {
            closeAd();
        }
    }

    string getRandomStr()
    {
        // Appends the current time to the second as a query string, so each request URL differs
        // from the last one.
        return  "?time=" + DateTime.Now.ToString("yyyyMMddHHmmss");
    }
    void goUrl()
    {
        print("------go:" + url);
        Application.OpenURL(url);
        Global.showMyAd = true;//每次打开只播放一次自定义广告
        ui.closeSelfAd();
    }
    void closeAd()
    {
        print("-----click--------");
        Global.showMyAd = true;//每次打开只播放一次自定义广告
        ui.closeSelfAd();
    }

    IEnumerator LoadTxt()
    {

        www = new WWW(fileUrl  + "sys_advertise.txt" + getRandomStr());
        yield return www;
        if (www.error != null)
        {
            print("---:" + www.error);
            closeAd();
        }
        else
        {



            doWithTxt(www.text);

        }

    }
    void doWithTxt(string s)
    {
        string[] rows = s.Split('\n');
        print("len:" + rows.Length);

        ArrayList adRows = new ArrayList();

        // Row 0 is skipped. Each later row splits on tabs and counts when column 0 is ad_admob and
        // column 3 is 1. Column 1 names the picture and column 2 holds the URL.
        for (int i = 1; i < rows.Length; i++)
        {

                string[] oneRow = rows[i].Split('\t');
                if (oneRow[0] == "ad_admob" && oneRow[3] == "1")
                {
                    adRows.Add(oneRow);

                    print(i + "--------------" + oneRow[1]);

                }
         
        }
        print("--------al:" + adRows.Count + "---");
        if (adRows.Count > 0)
        {

            // Integer Random.Range excludes its max, so any of the matching rows may be picked.
            string[] row = (string[])adRows[UnityEngine.Random.Range(0, adRows.Count)];
            url = row[2];

            string pic = row[1];
            print("-----pic------:" + pic);
            // Strips the extension at the first dot to form the Resources name, so ad_04.png
            // becomes ad_04; a Resources hit needs no file or network access.
            string picName = pic.Substring(0, pic.IndexOf("."));
            print("--------local have ---" + picName);
            Sprite spriteForMyAd = Resources.Load<Sprite>(picName);
            print("--------check  ---" + filePath);
            if (spriteForMyAd != null)
            {
                print("--------local have ---" + picName);
                img.GetComponent<Image>().sprite = spriteForMyAd;
                ui.showSelfAd();
            }
            else
            {
                loadPic(pic);
            }


        }
        else
        {
            closeAd();
        }


    }

void testShow()
{

    Sprite spriteForMyAd = Resources.Load<Sprite>("ad_04");
    print("--------test  ---" + filePath);
    if (spriteForMyAd != null)
    {

        img.GetComponent<Image>().sprite = spriteForMyAd;
        ui.showSelfAd();
    }


}



    void loadPic(string src)
    {
        // A copy under persistentDataPath is used before downloading; either way, LoadImg turns
        // the result into a sprite.
        filePath = Application.persistentDataPath + "/" + src;
        print("-----------pers path:" + filePath);
        if (File.Exists(filePath))
        {
            Debug.Log("文件已存在");
            StartCoroutine(LoadImg(filePath,false));

        }
        else
        {
            Debug.Log("文件开始下载http://");
            StartCoroutine(LoadImg( fileUrl + src+getRandomStr(),false));

        }
    }

    IEnumerator LoadImg(string u,bool save)
    {

        www = new WWW(u);
        yield return www;
        if (www.error != null)
        {
            print("error");
            closeAd();
        }
        else
        {

            Texture2D texture2D = www.texture;
            if (save)
            {
                byte[] pngData = texture2D.EncodeToPNG();
                File.WriteAllBytes(filePath, pngData);
                print("------save img");
            }
            // Pivot (0,0) places the sprite origin at its bottom-left corner, and the rect covers
            // the whole texture.
            Sprite sprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0, 0));




            img.GetComponent<Image>().sprite = sprite;
            Debug.Log("加载完成" + texture2D.width);
            ui.showSelfAd();

        }
    }

}
