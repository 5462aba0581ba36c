/*
 * Pairs a getter and setter for a B inside an A. Then composes it with a Ref from B to C.
 */
using System;

public class Ref<A, B> {
  public Func<A, B> read;
  public Action<A, B> write;

  public Ref(Func<A, B> read, Action<A, B> write) {
    this.read = read;
    this.write = write;
  }

  public Ref<A, C> Then<C>(Ref<B, C> g) {
    return new Ref<A, C>(
      o => g.read(read(o)),
      (o, v) => g.write(read(o), v)
    );
  }
}
