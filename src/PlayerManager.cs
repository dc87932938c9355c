/*
 * Declares PlayerManager as a class with no members.
 */
using UnityEngine;

public class PlayerManager
{
}
