/*
 * Which background job a thread runs: conversion, search or OCR.
 */
using System;

namespace Alvavex.EvteVia.Converter {
    internal enum ThreadKind {
        Unknown,
        ConverterThread,
        SearchThread,
        OCRThread
    }
}
