/*
 * Builds an MP3 file path from an XML config file, loads that file's bytes, turns them into a clip
 * through NAudioPlayer and plays it on the assigned AudioSource. PlayAudio reads the config into
 * the path field and then starts LoadFile. PlayAudioLoop runs LoadFile repeatedly on whatever path
 * PlayAudio last stored, and waits for each clip to finish before loading it again.
 * StopCurrentAudio clears shouldLoop, which ends that repetition, and stops the current sound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.Networking;

public class AudioPath : MonoBehaviour
{
    // singleton
    public static AudioPath Instance;
    // audio source component
    public AudioSource _sound;
    public WWW www;
    public string path;
    /// <summary>
    /// The first instance to wake becomes Instance, and any later copy destroys its own GameObject.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// LoadAndPlayLoop checks this flag once per pass, so clearing it lets the current clip finish
    /// before the loop exits.
    /// </summary>
    private bool shouldLoop = false;

    public void PlayAudio()
    {
        path = LoadPathConfig();
        StartCoroutine(LoadFile());
    }

    public void StopCurrentAudio()
    {
        shouldLoop = false;
        if (_sound.isPlaying)
        {
            _sound.Stop();
        }
        _sound.Stop();
    }
    public void PlayAudioLoop()
    {
        shouldLoop = true; // Cho phép phát lặp lại
        StartCoroutine(LoadAndPlayLoop());
    }

    IEnumerator LoadFile()
    {
        // When nothing is playing, the clip is loaded and played at once; otherwise the branch
        // below stops the sound first.
        if(!_sound.isPlaying)
        {
            WWW www = new WWW(path);
            while (!www.isDone)
            {
                yield return 0;
            }
            // The bytes are converted only if the path also exists on local disk.
            if (File.Exists(path))
            {
                _sound.clip = NAudioPlayer.FromMp3Data(www.bytes);
                _sound.Play();
                Debug.Log("Dang phat");
            }
            else
            {
                Debug.LogError("Kiểm tra đường dẫn: " + path);
            }
            www.Dispose();
            yield break;
        }
        // Stop is called again each frame until isPlaying reads false.
        while (_sound.isPlaying)
        {
            _sound.Stop();
            yield return null;
        }
        www = new WWW(path);
        while (!www.isDone)
        {
            yield return 0;
        }
        if (File.Exists(path))
        {
            _sound.clip = NAudioPlayer.FromMp3Data(www.bytes);
            _sound.Play();
        }
        else
        {
            Debug.LogError("Kiểm tra đường dẫn: " + path);
        }
        www.Dispose();
    }
    private string LoadPathConfig()
    {
        // The config file sits in an XML folder inside the parent of Application.dataPath, and its
        // root element must be named Main.
        string configPath = Path.GetDirectoryName(Application.dataPath) + "\\XML\\ConfigAudio.xml";
        if (File.Exists(configPath))
        {
            Debug.Log("2 == Da nhan duoc duong dan");
            XmlDocument doc = new XmlDocument();
            doc.Load(configPath);
            XmlNode root = doc.SelectSingleNode("Main");
            if (root["pathSound"] != null)
            {
                string stylePath = root["stylePath"].InnerText.Trim();
                string pathSound = root["pathSound"].InnerText.Trim();
                string nameFile = root["audioName"].InnerText.Trim();
                return GetPath(stylePath, pathSound, nameFile);
            }
        }
        else
        {
            Debug.LogError("0 == Kiem tra duong dang" + configPath);
        }
        // Null is returned when the config file is missing or has no pathSound element.
        return null;
    }
    private string GetPath(string stylePath, string pathSound, string nameFile)
    {
        // With "0", pathSound is appended directly to the parent of the data folder, so it needs
        // its own leading separator; any other value treats pathSound as a full prefix.
        if (stylePath.Equals("0"))
        {
            return Path.GetDirectoryName(Application.dataPath) + pathSound + nameFile + ".mp3";
        }
        return pathSound + nameFile + ".mp3";
    }
    private IEnumerator LoadAndPlayLoop()
    {
        while (shouldLoop)
        {
            yield return StartCoroutine(LoadFile());

            // Chờ cho đến khi nhạc đã phát xong
            while (_sound.isPlaying)
            {
                yield return null;
            }
        }
    }
}
