/*
 * Builds the dial face at startup from the stored config. One numbered prefab is placed per dial
 * position, rotated about z by an equal share of the circle and labelled with its index. The index
 * is also set as the object's name, which numberController parses when it reports a selection.
 */
using Messenger;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class KnobNumbersController : MonoBehaviour
{
    public GameObject numberPrefab;

    SafeGameOptions config;
    int NumberofCyphers;
    // Start is called before the first frame update
    void Start()
    {
        ReadConfig();
        NumberofCyphers = config.dialNumbers;

        // With 20 numbers they are 18 degrees apart, and number i sits at -18 * i degrees.
        float angleNumber = 360f / NumberofCyphers;

        for (int i = 0; i < NumberofCyphers; i++)
        {
            GameObject g = Instantiate(numberPrefab);
            g.transform.SetParent(gameObject.transform);
            g.transform.localPosition = new Vector3();

            g.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -angleNumber * i));
            g.transform.Find("textcontainer/text").GetComponent<TextMeshProUGUI>().text = i.ToString();
            // Font size scales inversely with the count: it is unchanged at 10 numbers and halved
            // at 20.
            g.transform.Find("textcontainer/text").GetComponent<TextMeshProUGUI>().fontSize = g.transform.Find("textcontainer/text").GetComponent<TextMeshProUGUI>().fontSize * 10 / NumberofCyphers;
            g.transform.localScale = new Vector3(1, 1, 1);
            g.name = i.ToString();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void ReadConfig()
    {
        string json = PlayerPrefs.GetString("config");
        config = SafeGameOptions.CreateFromJSON(json);
    }
}
