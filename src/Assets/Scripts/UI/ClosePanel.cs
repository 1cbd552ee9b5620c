/*
 * Escape quits the application; HidePanel runs the callback registered by SetNoCallback and then
 * destroys the panel's object.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class ClosePanel : MonoBehaviour
    {
        private Action closePanelAction;

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                ExitGame();
            }
        }

        public void SetNoCallback(Action closeAction)
        {
            closePanelAction = closeAction;
        }

        public void ExitGame()
        {
            Application.Quit();
        }

        public void HidePanel()
        {
            // SetNoCallback must have run first, because the stored action is invoked as is.
            closePanelAction();
            Destroy(this.gameObject);
        }
    }
}
