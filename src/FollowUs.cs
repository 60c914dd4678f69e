/*
 * Opens a fixed web page chosen by the name of the GameObject this component is on; six names each
 * map to one address, checked in turn.
 */
using UnityEngine;

public class FollowUs : MonoBehaviour {

    public void MyFollowUs()
    {
        // Renaming a button in the scene breaks its match, and a name not listed opens nothing.
        if (gameObject.name == "MP_Button")
        {
            Application.OpenURL("http://examplestudio.example");
        }

        else
            if (gameObject.name == "FB_Button")
            {
                Application.OpenURL("https://www.facebook.com/pages/Example-Studio/100000000000000");
            }


            else
                if (gameObject.name == "Inst_Button")
                {
                    Application.OpenURL("https://instagram.com/examplestudio_official/");
                }

                else
                    if (gameObject.name == "SC_Button")
                    {
                        Application.OpenURL("https://soundcloud.com/examplestudioapps");
                    }

                    else
                        if (gameObject.name == "TW_Button")
                        {
                            Application.OpenURL("https://twitter.com/ExampleStudio1");
                        }

                        else
                            if (gameObject.name == "YT_Button")
                            {
                                Application.OpenURL("http://www.youtube.com/channel/UC0000000000000000000000");
                            }


    }
}
