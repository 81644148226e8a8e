/*
 * Drives the win popup: OnWin takes the star count from CubeSync.cur_stars, shows the matching
 * text_win entry, then reveals one star every 0.25 s before showing the OK button, plus restart
 * when fewer than three stars were earned. Enabling the popup hides the gameplay panel; disabling
 * it resets stars and buttons and brings that panel back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupStars : MonoBehaviour
{
    public int get_starts;

    public GameObject[] stars;
    public string[] text_win;
    public Text txt_win;
    public GameObject btn_ok;
    public GameObject btn_restart;

    public GameObject panel_game;

    void Start()
    {
        get_starts = CubeSync.Instance.cur_stars;
        // cur_stars may still be 0 here, so text_win needs entries for indices 0 through 3.
        txt_win.text = text_win[get_starts];
    }

    public void OnWin()
    {
        get_starts = CubeSync.Instance.cur_stars;
        txt_win.text = text_win[get_starts];

        StartCoroutine(OpenStars());
    }

    void OnDisable()
    {
        for (int i = 0; i < 3; i++)
        {
            stars[i].SetActive(false);
        }

        btn_ok.SetActive(false);
        btn_restart.SetActive(false);

        panel_game.SetActive(true);
    }

    void OnEnable()
    {
        panel_game.SetActive(false);
    }
    IEnumerator OpenStars()
    {
        get_starts = CubeSync.Instance.cur_stars;
        txt_win.text = text_win[get_starts];

        for (var i = 0; i < get_starts; i++)
        {
            stars[i].SetActive(true);
            yield return new WaitForSeconds(0.25f);
        }

        btn_ok.SetActive(true);
        
        if (get_starts < 3)
        {
            btn_restart.SetActive(true);
        }
    }

    void Update()
    {

    }
}
