/*
 * Declares the delegate type for callbacks that receive an updated config.
 */
using UnityEngine;
using UnityEngine.Events;

public delegate void ConfigUpdateHandler(YandexAppMetricaConfig config);
