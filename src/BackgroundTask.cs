/*
 * Runs a ThreadStart on a worker thread from a new GameObject. Once a later Update sees the thread
 * has ended, it raises Done on the main thread and destroys the object.
 */
using UnityEngine;
using System;
using System.Threading;

public class BackgroundTask : MonoBehaviour {

  public ThreadStart task;
  private Thread thread;

  public event Action Done;

  public static BackgroundTask FromTask(ThreadStart task) {
    var bt = new GameObject().AddComponent<BackgroundTask>();
    bt.task = task;

    return bt;
  }

  public static BackgroundTask FromTaskDone(ThreadStart task, Action done) {
    var bt = new GameObject().AddComponent<BackgroundTask>();
    bt.task = task;
    bt.Done += done;

    return bt;
  }

  protected void Start() {
    thread = new Thread(task);
    thread.Start();
  }

  protected void Update() {
    // Unity runs Start before the first Update, so thread is already set when this is polled each
    // frame.
    if (!thread.IsAlive) {
      if (Done != null) Done();
      Destroy(gameObject);
    }
  }
}
