/*
 * Stands in for the remote console server as a Unity component. When Awake runs, it writes one log
 * message saying the server is unavailable in release mode, and it does no networking.
 */
using System;
using System.Diagnostics;
using System.IO.Compression;
using System.Net.Sockets;
using Debug = UnityEngine.Debug;
using UnityEngine;

namespace FlyingWormConsole3
{
	public class ConsoleProRemoteServer : MonoBehaviour
    {
        /// <summary>
        /// The port we are talking on.
        /// </summary>
        public int port = 51000;

        public bool useNATPunch = false;

        public void Awake()
        {
            Debug.Log("Console Pro Remote Server is disabled in release mode, please use a Development build or define DEBUG to use it");
            return;
        }
    }

}
