/*
 * One shared instance whose QuitGame closes the application.
 */
using UnityEngine;

namespace BelviNia.EvviTec.Tools
{
    public class TJTools
    {
        public static readonly TJTools Instance = new TJTools();

        public void QuitGame()
        {
            Application.Quit();
        }
    }
}
