/*
 * Shows the total mandrake count and the owned illustration count in two labels, on Start and
 * whenever ShowCount is called.
 */
using UnityEngine;

public class mainmenu_bottomUI : MonoBehaviour
{

    public GameObject m_count;
    public GameObject i_count;


    void Start()
    {
        ShowCount();
    }

    public void ShowCount()
    {
        m_count.GetComponent<UILabel>().text = msystem.GetAllMandrakeCount().ToString();
        i_count.GetComponent<UILabel>().text = msystem.GetIllustHaveCount().ToString();
    }

}
