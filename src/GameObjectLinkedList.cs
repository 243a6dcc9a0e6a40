/*
 * Holds references to a previous and a next GameObject, chaining objects together.
 */
using UnityEngine;

public class GameObjectLinkedList : MonoBehaviour
{
	public GameObject prev;
	public GameObject next;
}
