/*
 * Number of physics steps by which player input is delayed.
 */
using UnityEngine;

public class Constants {
    public static int LATENCY = 0;
}
