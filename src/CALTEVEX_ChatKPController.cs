using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CALTEVEX_ChatKPController : MonoBehaviour
{
	public GameObject[] objectChats;
	public TypewriterUI[] typewriterUIs;
	public string[] audioName;
	public bool isShowChat;
	public Button buttonChangePractice;

	void Start()
    {
		StartCoroutine(ShowChat());
    }

	[ContextMenu("LoadObject")]
	void LoadObjectChat()
	{
		int childCount = transform.childCount;
		objectChats = new GameObject[childCount];

		for (var i = 0; i < childCount; i++)
		{
			objectChats[i] = transform.GetChild(i).gameObject;
		}

		// Existing typewriters are kept unless there are too few for the chats.
		if (typewriterUIs == null || typewriterUIs.Length < childCount)
		{
			typewriterUIs = new TypewriterUI[childCount];
			for (var i = 0; i < childCount; i++)
			{
				typewriterUIs[i] = objectChats[i].GetComponentInChildren<TypewriterUI>();
			}
		}

		// The audio names are matched to chats by index; ShowChat reads audioName[i] for every
		// chat, so there must be at least as many names as chats.
		audioName = new string[]
		{
			"KP_Chat1","KP_Chat2","KP_Chat3"
		};
	}

	IEnumerator ShowChat()
	{
		// Stays disabled until every chat has finished typing.
		buttonChangePractice.interactable = false;
		// Chờ 2 giây trước khi bắt đầu
		yield return new WaitForSeconds(2f);

		// Lặp qua tất cả các vật thể trong mảng objectChats
		for (int i = 0; i < objectChats.Length; i++)
		{  
			// Chơi audio cho trò chuyện
			CALTEVEX_LuaChon.Instance.PlayAudioName(audioName[i]);

			// Kích hoạt đối tượng trò chuyện
			objectChats[i].SetActive(true);

			// Chờ cho đến khi viết xong đoạn văn bản hiện tại
			yield return new WaitUntil(() => typewriterUIs[i].isWritingComplete);

			// Chờ thêm 0.5 giây sau khi viết xong
			yield return new WaitForSeconds(0.5f);
		}
		isShowChat = false;
		buttonChangePractice.interactable = true;
	}
}
