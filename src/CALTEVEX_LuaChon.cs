using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Xml;
using System.IO;

/// <summary>
/// Singleton for the lesson scene. It keeps the active scene's build index so that reload, next and
/// previous all load relative to it.
/// </summary>
public class CALTEVEX_LuaChon : MonoBehaviour
{
    public static CALTEVEX_LuaChon Instance;//để làm public static cho script này nghĩa là từ ngoài vào trong class chỉ cần gọi tên class lên rồi gõ dấu chấm là sẽ xổ ra
    public int idScene;//index of scene

    public Button btnReload;

    private void Awake()
    {
        // The first instance is kept; any later one destroys its own GameObject.
        if (Instance == null)
            Instance = this;
        else
            Destroy(gameObject);

        // Cached once in Awake. Next and previous step from this value; for example, build index 3
        // makes LoadNextScene load 4.
        idScene = SceneManager.GetActiveScene().buildIndex;//Get index scene
    }

    private void Start()
    {
        // Kiểm tra xem nút có tồn tại không
        if (btnReload != null)
        {
            // Gán phương thức OnButtonClick vào sự kiện OnClick của nút
            btnReload.onClick.AddListener(ReloadScene);
        }
    }
    public void PlayAudioName(string audioName)
    {
        // The name is written into the config file before playback starts; PlayAudio receives no
        // name directly.
        UpdateXmlAudioName(audioName);
        AudioPath.Instance.PlayAudio();

    }
    public void ActionChoose(int index)
    {
        AudioPath.Instance.StopCurrentAudio();
    }
    //khởi tạo game object Congratulation
    public void SetObjectCongratulation(string currentString, string nextString)
    {
        CALTEVEX_SetValuePanel.Instance.gameObject.SetActive(true);
        CALTEVEX_SetValuePanel.Instance.SetTitleCongratulation(currentString, nextString);
        PlayAudioName("NhacNen01");
    }
    public void ReloadScene()
    {
        SceneManager.LoadScene(idScene);
        AudioPath.Instance.StopCurrentAudio();
    }
    public void LoadNextScene()
    {
        idScene++;
        SceneManager.LoadScene(idScene);
        AudioPath.Instance.StopCurrentAudio();
    }
    public void LoadPreviousScene()
    {
        idScene--;
        SceneManager.LoadScene(idScene);
        AudioPath.Instance.StopCurrentAudio();
    }

    public void UpdateXmlAudioName(string newAudioName)
    {
        // Lấy đường dẫn tuyệt đối đến thư mục chứa file XML
        string projectPath = Path.GetDirectoryName(Application.dataPath);
        // This is the parent of Application.dataPath, so the XML folder sits beside the data
        // folder rather than inside it. The separators are backslashes.
        string xmlFilePath = projectPath + "\\XML\\ConfigAudio.xml";

        // Tải file XML
        XmlDocument doc = new XmlDocument();
        // With no resolver, external DTDs and entities in the file are not fetched.
        doc.XmlResolver = null;
        // Load throws if the file is missing or malformed; nothing here catches it.
        doc.Load(xmlFilePath);

        // Chọn node cần chỉnh sửa (ví dụ: audioName)
        XmlNode node = doc.SelectSingleNode("//audioName");

        // Kiểm tra xem node có tồn tại không trước khi cập nhật
        if (node != null)
        {
            // Cập nhật giá trị của node nếu tìm thấy
            node.InnerText = newAudioName;

            // Ghi thay đổi vào file XML
            doc.Save(xmlFilePath);

            DebugUtility.Log("Đã cập nhật audioName thành công!");
        }
        else
        {
            DebugUtility.LogError("Không tìm thấy node audioName trong file XML.");
        }
    }
}
