/*
 * Declares an empty class with only a parameterless constructor.
 */
using System.Net.Sockets;
using UnityEngine;

namespace HTTP {
    public class BaseHTTP
    {
        public BaseHTTP(){}
    }
}
