/*
 * A read-only COM view of an amount: a decimal value together with its currency code.
 */
using System;
using System.Runtime.InteropServices;

namespace LandeTor.File {
    [Guid("BCF35EA9-907F-4FA8-A6D6-E17E7C36728B")]
    public interface ICurrency {
        string CurrencyCode { get; }
        decimal Value { get; }
    }
}
