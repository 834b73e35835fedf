/*
 * Provides a validation result that holds either a model or a non-empty set of errors, with
 * mapping and implicit conversions. It also provides an accumulator that joins several results,
 * collects their errors without duplicates and builds a final result only when none of them
 * failed. A typical flow starts with the Validation.Join extension on the first result and chains
 * Join on the returned accumulator for the rest, reading each model through an out parameter. It
 * ends with Produce.
 */
using System;
using System.Collections.Generic;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Meta.Engine.Core.Commons
{
    public readonly struct Validated<TModel, TError>
    {
        /// <summary>
        ///    Validated value.
        /// </summary>
        private readonly TModel _model;

        /// <summary>
        ///     Errors after validation process.
        /// </summary>
        private readonly IReadOnlyCollection<TError> _errors;

        /// <summary>
        ///     Is validation process was successful?
        /// </summary>
        public readonly bool IsSuccess;

        /// <summary>
        /// Success always carries an empty error array, so _errors is never null on a success built
        /// through these factories.
        /// </summary>
        public static Validated<TModel, TError> Success(TModel model)
        {
            return new Validated<TModel, TError>(true, model, Array.Empty<TError>());
        }

        public static Validated<TModel, TError> Fail(IReadOnlyCollection<TError> errors)
        {
            // A failure with no errors is refused, so every failure carries at least one error;
            // this also applies to the implicit conversions from empty lists or sets.
            Ensure.That(errors.Count > 0, "There is should be at least one validation error.");

            return new Validated<TModel, TError>(false, default, errors);
        }

        public static Validated<TModel, TError> Fail(TError error)
        {
            return Fail(new[] {error});
        }

        public bool IsFail => !IsSuccess;

        /// <summary>
        ///     Get validated model. Valid only if validation process
        ///     was successful.
        /// </summary>
        /// <exception cref="InvalidOperationException">Throws if validation process was failed.</exception>
        public TModel Model
        {
            get
            {
                // Guarding the getter keeps a failed result's default model from being mistaken
                // for a real one.
                if (IsFail) throw new InvalidOperationException("Model not available. Validation process was failed.");
                return _model;
            }
        }

        /// <summary>
        ///     Get errors collected while validating. Valid only
        ///     if validation process was failed.
        /// </summary>
        /// <exception cref="InvalidOperationException">Throws if validation process was successful.</exception>
        public IReadOnlyCollection<TError> Errors
        {
            get
            {
                if (IsSuccess) throw new InvalidOperationException("Errors not available. Validation process was successful.");
                return _errors;
            }
        }

        /// <summary>
        /// A failure passes its errors through without calling f; only a success is transformed.
        /// </summary>
        public Validated<TNewModel, TError> Map<TNewModel>(Func<TModel, TNewModel> f)
        {
            if (!IsSuccess) return Validated<TNewModel, TError>.Fail(_errors);
            return Validated<TNewModel, TError>.Success(f(_model));
        }

        /// <summary>
        /// This overload lets f itself fail, so a success can become a failure carrying the errors
        /// f returns.
        /// </summary>
        public Validated<TNewModel, TError> Map<TNewModel>(Func<TModel, Validated<TNewModel, TError>> f)
        {
            if (!IsSuccess) return Validated<TNewModel, TError>.Fail(_errors);
            return f(_model);
        }

        /// <summary>
        /// Appends this result's errors to the caller's list, creating the list through the ref
        /// parameter on the first failure, and returns whether anything was added. Callers can keep
        /// the list null until an error actually occurs.
        /// </summary>
        public bool CollectErrorsTo(ref List<TError> errors)
        {
            if (IsSuccess) return false;
            if (errors == null) errors = new List<TError>();
            errors.AddRange(_errors);
            return true;
        }

        /// <summary>
        /// These conversions let a method returning Validated simply return a model, a single error
        /// or a collection of errors.
        /// </summary>
        public static implicit operator Validated<TModel, TError>(TModel model)
        {
            return Validated<TModel, TError>.Success(model);
        }

        public static implicit operator Validated<TModel, TError>(TError error)
        {
            return Validated<TModel, TError>.Fail(new[] {error});
        }

        public static implicit operator Validated<TModel, TError>(HashSet<TError> errors)
        {
            return Validated<TModel, TError>.Fail(errors);
        }

        public static implicit operator Validated<TModel, TError>(List<TError> errors)
        {
            return Validated<TModel, TError>.Fail(errors);
        }

        public Validated(TModel model) : this(true, model, Array.Empty<TError>())
        {
        }

        public static implicit operator Validated<TModel, TError>(ValidatedSuccess<TModel> success)
        {
            return Success(success.Model);
        }

        public static implicit operator Validated<TModel, TError>(ValidatedFail<TError> fail)
        {
            return Fail(fail.Errors);
        }

        private Validated(bool isSuccess, TModel model, IReadOnlyCollection<TError> errors)
        {
            IsSuccess = isSuccess;
            _model = model;
            _errors = errors;
        }
    }

    public static class Validation
    {
        /// <summary>
        /// Starts a new accumulator from a first result; on failure, the model out value is default
        /// and the errors are recorded.
        /// </summary>
        public static Validation<TError> Join<TModel, TError>(this Validated<TModel, TError> validated, out TModel model)
        {
            var validation = new Validation<TError>();
            if (validated.IsSuccess)
            {
                model = validated.Model;
                return validation;
            }
            else
            {
                model = default;
                validation.AddErrors(validated.Errors);
                return validation;
            }
        }
    }

    public class Validation<TError>
    {
        /// <summary>
        /// Stays null until the first error, so a null set means every joined result succeeded. As
        /// a HashSet it drops duplicates, so two results that both fail with error X yield a single
        /// X.
        /// </summary>
        private HashSet<TError> _errors;

        /// <summary>
        /// Returns this same accumulator so further Join calls can be chained; the models of failed
        /// results come out as default and must not be used.
        /// </summary>
        public Validation<TError> Join<TModel>(Validated<TModel, TError> validated, out TModel model)
        {
            if (validated.IsSuccess)
            {
                model = validated.Model;
                return this;
            }
            else
            {
                model = default;
                AddErrors(validated.Errors);
                return this;
            }
        }

        /// <summary>
        /// f runs only when no joined result failed, so it only sees models from successful
        /// results. Otherwise all collected errors are returned and f is never called.
        /// </summary>
        public Validated<TModel, TError> Produce<TModel>(Func<TModel> f)
        {
            if (_errors == null) return Validated<TModel, TError>.Success(f());
            return Validated<TModel, TError>.Fail(_errors);
        }

        public Validated<TModel, TError> Produce<TModel>(Func<Validated<TModel, TError>> f)
        {
            if (_errors == null) return f();
            return Validated<TModel, TError>.Fail(_errors);
        }

        internal void AddErrors(IEnumerable<TError> errors)
        {
            if (_errors == null) _errors = new HashSet<TError>();
            foreach (var error in errors) _errors.Add(error);
        }
    }
}
